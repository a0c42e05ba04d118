/*
 * Wraps an Android speech recognizer reached through JNI. Start gets the current activity, creates
 * the "asr" event manager from its application context, registers the adapter object as its
 * listener and begins recognition at once. Each public method then sends one command string with a
 * JSON parameter string and no audio data (null, offset 0, length 0). Every send goes through asr,
 * so these methods can only be used after Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class BDVoice : MonoBehaviour {

    public  const string ASR_START = "asr.start";
    public  const string ASR_STOP = "asr.stop";
    public  const string ASR_CANCEL = "asr.cancel";

    private static AndroidJavaClass UnityPlayer;
    private static AndroidJavaObject currentActivity;
    private static AndroidJavaClass EventManagerFactory;
    AndroidJavaObject asr;
    AndroidJavaObject eventcb;
        
    void Start () {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // The listener is kept in a field so OnDestroy can unregister the same instance.
        eventcb = new AndroidJavaObject("com.yusufolokoba.natcam.RecogEventAdapter");
        EventManagerFactory = new AndroidJavaClass("com.baidu.speech.EventManagerFactory");
        asr = EventManagerFactory.CallStatic<AndroidJavaObject>("create", currentActivity.Call<AndroidJavaObject>("getApplicationContext"), "asr");
        asr.Call("registerListener", eventcb);
		startRecognize ();
    }

    // The listener is unregistered when this object goes (VoiceBehavior cancels the recognition),
    // so listeners do not pile up and keep firing across reloads.
    void OnDestroy () {
        if (asr != null) {
            asr.Call("unregisterListener", eventcb);
        }
    }

    public void startRecognize()
    {
		string _params = "{\"appid\":YOUR_APP_ID,\"key\":YOUR_API_KEY,\"secret\":YOUR_SECRET_KEY,\"accept-audio-data\":false,\"disable-punctuation\":false,\"accept-audio-volume\":false,\"vad.endpoint-timeout\":0}";
		asr.Call("send", ASR_START, _params, null, 0, 0);
    }

    public void stopRecognize()
    {
		string _params = "{}";
		asr.Call("send", ASR_STOP,_params, null, 0, 0);
    }

    public void cancelRecognize()
    {
		string _params = "{}";
		asr.Call("send", ASR_CANCEL, _params, null, 0, 0);
    }

	public void startStreamRecognize(string path)
	{
		// Sends the same start command as startRecognize, but puts the path in the infile field of
		// the JSON, together with a vad setting.
		string _params = "{\"appid\":YOUR_APP_ID,\"key\":YOUR_API_KEY,\"secret\":YOUR_SECRET_KEY,\"infile\":\""+path+"\",\"vad\":\"dnn\",\"accept-audio-volume\":false}";
		asr.Call("send", ASR_START, _params, null, 0, 0);
	}
}
