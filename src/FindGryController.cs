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
			// The flag is assigned directly to enabled: true keeps the gyroscope controller
			// running, false stops it.
			GyroControllerObj.enabled = IsCloseGyroController;
		}
	}

	public void SetIsActiveObj(bool isActive){
		if (GyroControllerObj) {
			GyroControllerObj.enabled =isActive; 		 
		}
	}

}
