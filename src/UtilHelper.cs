using System.Collections.Generic;
using UnityEngine;

public static class UtilHelper
{
    /// <summary>
    /// Version given to WWW.LoadFromCacheOrDownload; the same path and version reuse the cache.
    /// </summary>
    public static int AssetbundleVersion = 1;

    public static Dictionary<string, Object> DicAssetBundleSet = new Dictionary<string, Object>();

    public static bool IsSpeechRecognitionFlag;

    public static bool IsCanFUSetRuningModeFlag;

    /// <summary>
    /// While set, CameraController ignores camera switch taps.
    /// </summary>
    public static bool IsSwitchCameraFlagInvert;

    /// <summary>
    /// True on devices that run at a reduced resolution, the same devices SetFullScreen halves.
    /// </summary>
    public static bool IsSelectPreviewResolution()
    {
        return !SystemInfo.deviceModel.Contains("ONEPLUS") && !SystemInfo.deviceModel.Contains("LENOVO");
    }

    /// <summary>
    /// Matches the camera to the tracker's projection: its focal length is the frame width, the
    /// frame fills the screen width, and focalLengthScale lengthens it (narrower view).
    /// </summary>
    public static void SetCameraFOV(Camera camera, float focalLengthScale)
    {
        float focalLength = Screen.width * focalLengthScale;
        camera.fieldOfView = 2f * Mathf.Atan(Screen.height * 0.5f / focalLength) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Screen height to width against the 16:9 design; above 1 on longer screens.
    /// </summary>
    public static float GetAspectValue()
    {
        return ((float)Screen.height / Screen.width) / (16f / 9f);
    }
}
