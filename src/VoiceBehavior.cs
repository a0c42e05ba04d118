/*
 * Shows speech results as scrolling lines on a canvas and keeps recognition in step with the app.
 * It pauses recognition while a camera controller records video, restarts it after recording,
 * network recovery or app resume, and cancels it when destroyed. Partial results overwrite the
 * current line, a final result closes it, and each new line takes the next of 21 vertical slots.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BDVoice))]
public class VoiceBehavior : MonoBehaviour
{
	public GameObject prefab;

	public Transform canvas;
	private int county = 0;
	private Text currentText;
	private CameraController _cameraController;
	private System.EventHandler _onStartRecorded, _onStopRecorded;

	private BDVoice bdvoice;
	private void Start () {
		UtilHelper.IsSpeechRecognitionFlag = true;
		bdvoice = FindObjectOfType<BDVoice> ();
		_cameraController = FindObjectOfType<CameraController> ();
		if (_cameraController != null) {
			_cameraController.IsSpeechRecognition = true;
			// The handlers are stored in fields so OnDestroy can remove exactly these delegate
			// instances.
			_cameraController.OnStartRecorded += _onStartRecorded = (s, t) => {
				bdvoice.stopRecognize();
			};
			_cameraController.OnStopRecorded += _onStopRecorded = (s, t) => {
				bdvoice.startRecognize();
			};
			_cameraController.StopRecordVideoButton ();
		}
	}

	public void StreamRecognize (string path) {
		bdvoice.startStreamRecognize (path);
	}
	private void OnDestroy () {
		if (_cameraController != null) {
			_cameraController.IsSpeechRecognition = false;
			_cameraController.OnStartRecorded -= _onStartRecorded;
			_cameraController.OnStopRecorded -= _onStopRecorded;
		}
		UtilHelper.IsSpeechRecognitionFlag = false;
		bdvoice.cancelRecognize ();
	}
	public void GetTempResult(string result)
	{
		if (!currentText)
		{
			Shooting();
			currentText.text = result;
		}
		else
		{
			currentText.text = result;
		}
	}
	public void GetResult(string result)
	{
		if (currentText)
		{
			currentText.text = result;
			// Clearing currentText makes the next result start a new line.
			currentText = null;
		}
		else
		{
			Shooting();
			currentText.text = result;
			currentText = null;
		}
	}
	public void Shooting()
	{
		GameObject item = Instantiate(prefab, canvas);
		RectTransform rect = item.GetComponent<RectTransform>();
		// Rows step 30 down from -15: county 0 gives -15 and county 20 gives -615; after the 21st
		// line it wraps back to 0.
		rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x, -15 - county * 30);
		currentText = item.GetComponent<Text>();
		iTween.MoveBy(item, iTween.Hash("x", -90f, "easeType", "linear", "time", 12f, "onComplete", "DestorySelf"));
		county++;
		if (county>20)
		{
			county = 0;
		}
	}
	public void NetWorkError()
	{
		StartCoroutine("CheckNetWork");
	}
	IEnumerator CheckNetWork()
	{
		// Polls once a second until the device reports some reachability.
		while (Application.internetReachability == NetworkReachability.NotReachable)
		{
			yield return new WaitForSeconds(1f);
		}
		// Recognition restarts only when no video is recording, keeping it paused during
		// recording; with no camera controller nothing records.
		if (_cameraController == null || !_cameraController._isRecordVideo)
		{
			bdvoice.startRecognize();
		}
	}
	public static void showAsToast(string text, AndroidJavaObject activity = null) {
		if(activity==null)
		{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}

		AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
		AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");

		// Android UI calls must run on the UI thread, so the toast is built and shown inside
		// runOnUiThread.
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() => { Toast.CallStatic<AndroidJavaObject>("makeText", context, text, Toast.GetStatic<int>("LENGTH_SHORT")).Call("show"); }));
	}

	private void OnApplicationPause(bool paused) {
		if (paused)
		{
			bdvoice.stopRecognize();
		}
		else
		{
			bdvoice.startRecognize();
		}
	}
}
