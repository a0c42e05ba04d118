/*
 * Routes every public method through CallNative, which fetches Unity's current Android activity
 * and invokes a Java method on it. No state is kept between calls, and each call builds its own
 * AndroidJavaClass, so the methods can be called in any order.
 */
using UnityEngine;

/// <summary>
/// Calls into the native app: each method calls the Android activity's method of the same name
/// with its arguments.
/// </summary>
public static class DllImportHelper
{
    /// <summary>
    /// The Java method is matched by its name and by the runtime types of args: a C# int maps to a
    /// Java int and a string to a String. So the activity's SetESDataStatisticsData must take (int,
    /// int, int, int, String, String, String, String).
    /// </summary>
    private static void CallNative(string methodName, params object[] args)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // currentActivity is looked up again on every call rather than cached, so each call
        // reaches whatever activity is current at that moment.
        unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call(methodName, args);
    }

    public static void CameraLoadingStatus()
    {
        CallNative("CameraLoadingStatus");
    }

    public static void ChangeSwitchCameraStatus(string status)
    {
        CallNative("ChangeSwitchCameraStatus", status);
    }

    public static void ChangeFlashOnStatus(string status)
    {
        CallNative("ChangeFlashOnStatus", status);
    }

    public static void ReturnPhotoPath(string path)
    {
        CallNative("ReturnPhotoPath", path);
    }

    public static void ReturnVideoPath(string path, string musicPath, string saveState)
    {
        CallNative("ReturnVideoPath", path, musicPath, saveState);
    }

    public static void SetESDataStatisticsByRecord(string path, string musicPath, string saveState, string changePercent)
    {
        CallNative("SetESDataStatisticsByRecord", path, musicPath, saveState, changePercent);
    }

    public static void SetESDataStatisticsData(int type, int index, int index2, int value, string percent, string name, string name1, string name2)
    {
        CallNative("SetESDataStatisticsData", type, index, index2, value, percent, name, name1, name2);
    }

    public static void SelectAlubmStatus(string path)
    {
        CallNative("SelectAlubmStatus", path);
    }

    public static void GetPreviewWindowStatus(string status)
    {
        CallNative("GetPreviewWindowStatus", status);
    }

    public static void GetFuTrackingStatus(string status)
    {
        CallNative("GetFuTrackingStatus", status);
    }

    public static void GetSettingInfoStatus(string type, string value)
    {
        CallNative("GetSettingInfoStatus", type, value);
    }

    public static void FilterEffectLoadingStatus(string status, string path)
    {
        CallNative("FilterEffectLoadingStatus", status, path);
    }

    public static void GetLoadingInitStatus()
    {
        CallNative("GetLoadingInitStatus");
    }

    public static void SetFilterMACButtonClickCountStatus(string filterName, string modeName)
    {
        CallNative("SetFilterMACButtonClickCountStatus", filterName, modeName);
    }
}
