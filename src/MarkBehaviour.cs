using UnityEngine;

public class MarkBehaviour : MonoBehaviour {
    private GyroController _gyroController;
    public bool IsReFixPostion;
    public float DistanceY = 5.0f;
    void OnEnable() {

        if (IsReFixPostion)
        {
            // 查找陀螺仪控制器
            if (_gyroController == null)
            {
                _gyroController = FindObjectOfType<GyroController>();
            }
            // 固定下位置 
            if (_gyroController != null)
            {
                // Runs on every enable and puts the object DistanceY in front of the gyro: gyro at
                // origin facing +z, DistanceY 5 gives (0,0,5).
                this.gameObject.transform.position = _gyroController.transform.position + _gyroController.transform.forward * DistanceY;
            }
        }
	}
}
