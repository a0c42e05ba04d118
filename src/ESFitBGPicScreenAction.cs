/*
 * At start, on screens less than 1.7 times as tall as wide, rescales the background's x and z from
 * the preview's z scale.
 */
using UnityEngine;

public class ESFitBGPicScreenAction : MonoBehaviour
{
    public GameObject BGPicObj;
    public Vector3 BMGPreviewScale = new Vector3(0.6500021f, 1f, 1.160001f);

    // Start is called before the first frame update
    void Start()
    {
        float scale =  (float)Screen.height / (float)Screen.width;
        if (scale < 1.7f)
        {
           //计算正确的比例
           float tempz = (BMGPreviewScale.z / scale);
           // Example: 1536×2048 gives a ratio of 1.333, so x = 1.16 / 1.333 ≈ 0.87 and z = 1.16 ×
           // 1.333 ≈ 1.55.
           float tempx = (BMGPreviewScale.z * Screen.height / Screen.width);
           BGPicObj.transform.localScale = new Vector3(tempz, BMGPreviewScale.y, tempx);
        }
    }
}
