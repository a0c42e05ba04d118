using UnityEngine;

public class NativeBridge : MonoBehaviour 
{
	private AndroidJavaClass androidClass;


	// Use this for initialization
	void Start () 
	{
		// JNI calls need the current thread attached to the VM before the Java class is looked up.
		AndroidJNI.AttachCurrentThread ();

		androidClass = new AndroidJavaClass ("com.unityexample.wrapper.CameraView");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
