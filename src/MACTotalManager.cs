/*
 * Shows one of two objects depending on which device camera NatCam reports and plays or pauses
 * background music to match: the front camera shows GameObj[0] and plays, any other camera shows
 * GameObj[1] and pauses. The state is applied once in Start and again on every
 * OnStartSwitchCameraed event from the scene's CameraController. OnDestroy sets the controller's
 * IsChangePitch to false.
 */
using System.Collections.Generic;
using UnityEngine;

public class MACTotalManager : MonoBehaviour
{
    private CameraController _cameraController;

    public GameObject PreviewObj;
    public PlaySoundBehaviour PlaySoundBehaviour_BMG;
    public List<GameObject> GameObj = new List<GameObject>();
    void Start()
    {
        if (_cameraController == null)
        {
            _cameraController = FindObjectOfType<CameraController>();
        }
        // Applies the state immediately, even when no controller is found.
        GetCammeraMode();
    }
    private void GetCammeraMode()
    {
        SetGameObj();
        if(_cameraController != null)
        {
            _cameraController.OnStartSwitchCameraed += (s, t) =>
            {
                SetGameObj();
            };
        }
    }
    private void SetActiveObj(GameObject obj, bool isActive)
    {
        if (obj != null)
        {
            obj.SetActive(isActive);
        }
    }
    private void SetGameObj()
    {
        // An empty list skips everything, including the music call; otherwise entries 0 and 1 are
        // both read.
        if (GameObj.Count <= 0)
            return;
        // Reads NatCam's current camera when called, so the result follows whatever camera is
        // active at that moment.
        if (NatCamU.Core.NatCam.Camera == NatCamU.Core.DeviceCamera.FrontCamera)
        {
            if (PlaySoundBehaviour_BMG != null)
            {
                PlaySoundBehaviour_BMG.PlaySong();
            }
            SetActiveObj(GameObj[0].gameObject, true);
            SetActiveObj(GameObj[1].gameObject, false);
        }
        else
        {
            if (PlaySoundBehaviour_BMG != null)
            {
                PlaySoundBehaviour_BMG.PauseSong();
            }
            SetActiveObj(GameObj[0].gameObject, false);
            SetActiveObj(GameObj[1].gameObject, true);
        }
    }
    #region Preview Obj
    private void GetPreviewObj()
    {
        if (PreviewObj == null)
        {
            PreviewObj = GameObject.FindGameObjectWithTag("CameraView").gameObject;
        }
    }
    private void SetActivePreview(bool isActive)
    {
        if (PreviewObj != null)
        {
            PreviewObj.SetActive(isActive);
        }
    }
    #endregion
    #region MonoBehavior Methods
    private void OnDestroy()
    {
        if (_cameraController != null)
            _cameraController.IsChangePitch = false;
    }
    #endregion
}
