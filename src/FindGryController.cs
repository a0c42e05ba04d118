using UnityEngine;

public class FindGryController : MonoBehaviour {

	public GyroController GyroControllerObj; 
	public bool IsCloseGyroController;
	// Use this for initialization
	void Start () {
		
		if (GyroControllerObj == null) {
			GyroControllerObj = FindObjectOfType<GyroController> ();
		}

		if (GyroControllerObj != null) {
			// true stops the gyroscope controller, false keeps it running.
			GyroControllerObj.enabled = !IsCloseGyroController;
		}
	}

	public void SetIsActiveObj(bool isActive){
		if (GyroControllerObj) {
			GyroControllerObj.enabled =isActive; 		 
		}
	}

}
