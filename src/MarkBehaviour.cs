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
                // Runs on every enable, and the current position is added as an offset: gyro at
                // origin facing +z, DistanceY 5, object at (1,0,0) gives (1,0,5).
                this.gameObject.transform.position = _gyroController.transform.position + _gyroController.transform.forward * DistanceY + this.gameObject.transform.position;
            }
        }
	}
}
