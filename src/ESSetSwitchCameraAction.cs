/*
 * Keeps two camera icons in step with the device camera. Start finds the CameraController and
 * subscribes a handler to its switch event. The handler is kept in a field so that OnDestroy
 * removes the same delegate. SwitchCameraAction asks the controller to change camera; when the
 * controller raises the event, icon 0 is shown for the front camera and icon 1 otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using NatCamU.Core;
using NatCamU;

public class ESSetSwitchCameraAction : MonoBehaviour {

    private CameraController _cameraController;
    /// <summary>
    /// Holds the exact delegate added in Start, because removing a fresh lambda would not detach
    /// the subscribed one.
    /// </summary>
    private System.EventHandler _onStartSwitchCameraed;
    public List<GameObject> CameraIconSet = new List<GameObject>();

    // Use this for initialization
    void Start () {

        if (_cameraController == null) {
            _cameraController = FindObjectOfType<CameraController>();
        }
        if (_cameraController != null) {
            _cameraController.OnStartSwitchCameraed += _onStartSwitchCameraed = (object s, System.EventArgs t) => {

                // A non-empty list must hold both entries: index 0 is the front-camera icon and
                // index 1 the other.
                if (CameraIconSet.Count > 0) {
                    if (NatCam.Camera == DeviceCamera.FrontCamera) {
                        CameraIconSet[1].SetActive(false);
                        CameraIconSet[0].SetActive(true);

                    } else {
                        CameraIconSet[0].SetActive(false);
                        CameraIconSet[1].SetActive(true);
                    }
                }
            };
        }

    }

    public void SwitchCameraAction() {

        if (_cameraController == null) {
            _cameraController = FindObjectOfType<CameraController>();
        }
        if (_cameraController != null) {
            _cameraController.CameraChangeButton();
            
        }
    }

    void OnDestroy () {
        if (_cameraController != null) {
            _cameraController.OnStartSwitchCameraed -= _onStartSwitchCameraed;
        }
    }

}
