/*
 * At start, on screens more than twice as tall as wide, sets the canvas scaler's width/height
 * match to MatchWidthOrHeight and moves RectTran vertically by DownMoveY.
 */
using UnityEngine;
using UnityEngine.UI;

public class ESFitUGUIScreenAction : MonoBehaviour
{
    public CanvasScaler CurcanvasScaler;
    public float MatchWidthOrHeight;
    public RectTransform RectTran;
    public float DownMoveY = -20f;
    // Start is called before the first frame update
    void Start()
    {
        // Example: 1080×2340 gives 2.17 and qualifies, while 1080×1920 gives 1.78 and leaves
        // everything unchanged.
        if (((float)Screen.height / (float)Screen.width) > 2)
        {
            if (CurcanvasScaler == null)
            {
                CurcanvasScaler = GetComponent<CanvasScaler>();
            }

            if (CurcanvasScaler != null)
            {
                CurcanvasScaler.matchWidthOrHeight = MatchWidthOrHeight;
            }

            if (RectTran != null)
            {
                RectTran.transform.localPosition = new Vector3(RectTran.transform.localPosition.x, RectTran.transform.localPosition.y + DownMoveY, RectTran.transform.localPosition.z);
            }
        }
    }
}
