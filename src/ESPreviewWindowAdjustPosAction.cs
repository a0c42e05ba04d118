/*
 * At start, places tranformObj 10 units in front of this camera. On screens more than twice as
 * tall as wide it sits at 40% of the viewport width; otherwise it is centred.
 */
using NatCamU.Builder;
using UnityEngine;

public class ESPreviewWindowAdjustPosAction : MonoBehaviour
{
    [SerializeField]
    private Transform tranformObj;

    // Start is called before the first frame update
    void Start()
    {
        Camera cam = this.GetComponent<Camera>();
        if (((float)Screen.height / (float)Screen.width) > 2)
        {
            tranformObj.transform.position = cam.ViewportToWorldPoint(new Vector3(0.4f, 0.5f, 10));
        }
        else
        {
            tranformObj.transform.position = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10));
        }
    }
}
