/*
 * On Awake, halves the resolution in windowed mode unless the device model contains one of two
 * listed names; those devices only leave full screen.
 */
using UnityEngine;

public class SetFullScreen : MonoBehaviour
{
    void Awake()
    {
        SetScreenResolution();
    }

    public void SetScreenResolution()
    {
        if (!SystemInfo.deviceModel.Contains("ONEPLUS") && !SystemInfo.deviceModel.Contains("LENOVO"))
        {
            Screen.SetResolution(Screen.width / 2, Screen.height / 2, false);
        }
        else
        {
            Screen.fullScreen = false;
        }
    }
}
