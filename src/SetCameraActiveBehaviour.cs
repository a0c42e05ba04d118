/*
 * Turns a camera off while the CameraController switches cameras and back on when the switch
 * stops, with a Running flag that drops at the start and returns either at the stop event or after
 * DelayTime seconds, whichever comes first.
 */
using UnityEngine;

public class SetCameraActiveBehaviour : MonoBehaviour
{
    public Camera FaceUnityCamera;
    public bool Running = true;
    // 切换相机需要动态恢复的时间
    public float DelayTime = 1.5f;
    private CameraController _cameraController;
    // Use this for initialization
    void Start()
    {
        if (_cameraController == null)
        {
            _cameraController = FindObjectOfType<CameraController>();
        }

        if (FaceUnityCamera == null)
        {
            FaceUnityCamera = GetComponent<Camera>();
        }

        if (_cameraController)
        {
            _cameraController.OnStartSwitchCameraed += (s,t) => {
                SetCameraActive(false);
                Running = false;

                // Invoke looks up UpdateData on this component by name, so renaming that method
                // breaks the delayed reset.
                Invoke("UpdateData", DelayTime);
            };
            _cameraController.OnStopSwitchCameraed += (s, t) =>
            {
                SetCameraActive(true);
                Running = true;
            };
        }
    }

    void UpdateData() {

        Running = true;
    }

    public void SetCameraActive(bool flag) {
        if (FaceUnityCamera != null)
        {
            FaceUnityCamera.enabled = flag;
        }
    }
}
