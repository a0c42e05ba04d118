/*
 * Pauses and resumes the app as a whole: time scale, audio, the running mode set through
 * fu_SetRuningMode, and speech recognition, the last two only when their UtilHelper flags are set.
 */
using UnityEngine;

public class PauseBehaviour : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Time scale carries across scene loads, so this undoes a zero left by an earlier
        // PauseUnity.
        Time.timeScale = 1f;
    }

    public void PauseUnity()
    {
        Time.timeScale = 0f;
        AudioListener.pause = true;
        if (UtilHelper.IsCanFUSetRuningModeFlag)
        {
            FaceunityWorker.fu_SetRuningMode(2);
        }
        if (UtilHelper.IsSpeechRecognitionFlag)
        {
            FindObjectOfType<BDVoice>().stopRecognize();
        }
    }

    public void StartUnity()
    {
        Time.timeScale = 1f;
        AudioListener.pause = false;
        if (UtilHelper.IsCanFUSetRuningModeFlag)
        {
            FaceunityWorker.fu_SetRuningMode(1);
        }
        if (UtilHelper.IsSpeechRecognitionFlag)
        {
            FindObjectOfType<BDVoice>().startRecognize();
        }
    }

    private bool _isPaused;

    private void OnApplicationFocus(bool hasFocus)
    {
        _isPaused = !hasFocus;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        _isPaused = pauseStatus;
    }


}
