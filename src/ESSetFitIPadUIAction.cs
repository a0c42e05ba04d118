/*
 * When enabled on screens less than 1.7 times as tall as wide, sets BMGImageUI to 270 wide and
 * scales the height by the screen's aspect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ESSetFitIPadUIAction : MonoBehaviour
{
    public RectTransform BMGImageUI;

    private void OnEnable()
    {
        float tempScale = ((float)Screen.height / (float)Screen.width);
        if (tempScale < 1.7) //一般来说1.78是正常16：9的比例
        {
            if (BMGImageUI != null)
                BMGImageUI.sizeDelta = new Vector2(270, 270 * Screen.height / Screen.width);
        }
    }
}
