using UnityEngine;

public class TestLog : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Logs a fixed message once when the object starts.
		Debuger.Log ("我是BluChat App");
	}
	
}
