/*
 * Holds a GyroController, found in Start or set through EnableGyrocontroller, and enables it again
 * when this object is destroyed.
 */
using UnityEngine;

public class LookAtCam : MonoBehaviour {

    public GyroController _gyroController;

    void Start () {
        
		_gyroController = FindObjectOfType<GyroController>();
	} 

    //Gyroコントローラの有効を変更する
    public void EnableGyrocontroller(GyroController gyr)
    {
        _gyroController = gyr;
    }
    void OnDestroy()
    {
        if (_gyroController) _gyroController.enabled = true;
    }

}
