/*
 * Switches two scene objects and the background music to follow which NatCam camera is active.
 * With the front camera, it shows GameObj[0], plays the song and turns off the controller's
 * IsChangePitch. With any other camera, it shows GameObj[1], pauses the song and turns
 * IsChangePitch on. SetGameObj applies this on Start and again each time CameraController raises
 * OnStartSwitchCameraed. OnDisable unsubscribes from that event and clears IsChangePitch. The
 * class also exposes SetActiveEvent, which AddSetActivePreviewEventListener raises with a bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//自定义事件参数
public class SetActivePreviewEventArgs
{
    public bool Arg;

    public SetActivePreviewEventArgs(bool arg)
    {
        Arg = arg;
    }
}

public class CoNanTotalManager : MonoBehaviour
{
    private CameraController _cameraController;

    public PlaySoundBehaviour PlaySoundBehaviour_BMG;

    public List<GameObject> GameObj = new List<GameObject>();
    // Start is called before the first frame update

    void Start()
    {
        if (_cameraController == null)
        {
            _cameraController = FindObjectOfType<CameraController>();
        }
        GetCammeraMode();
    }

    void GetCammeraMode()
    {
        SetGameObj();
       
        if (_cameraController != null)
        {
            // OnDisable removes a newly built delegate for the same method and target; such a
            // delegate compares equal to this one, so the removal matches the subscription.
            _cameraController.OnStartSwitchCameraed += new EventHandler(OnStartSwitchCameraEvent);
        }
    }

    void OnStartSwitchCameraEvent(object sender, EventArgs e)
    {
        SetGameObj();
    }

    //事件委托
    public delegate void SetActiveEventHandler(object sender, SetActivePreviewEventArgs e);

    public event SetActiveEventHandler SetActiveEvent;

    void SetActiveObj(GameObject obj,bool isActive)
    {
        if (obj != null)
        {
            obj.SetActive(isActive);
        }
    }

    void SetGameObj()
    {
        // Past this guard, both indices 0 and 1 are read, so GameObj must hold at least two
        // entries.
        if (GameObj.Count <= 0)return;

        if (NatCamU.Core.NatCam.Camera == NatCamU.Core.DeviceCamera.FrontCamera)
        {
            if (_cameraController == null)
            {
                // The controller is searched for again in case Start found none.
                _cameraController = FindObjectOfType<CameraController>();
            }
            if(_cameraController != null)
            {
                _cameraController.IsChangePitch = false;
            }
            if (PlaySoundBehaviour_BMG!=null )
            {
                PlaySoundBehaviour_BMG.PlaySong();
            }

            SetActiveObj(GameObj[0].gameObject, true);
            SetActiveObj(GameObj[1].gameObject, false);
        }
        else
        {
            if (_cameraController != null)
            {
                _cameraController.IsChangePitch = true;
            }

            if (PlaySoundBehaviour_BMG != null)
            {
                PlaySoundBehaviour_BMG.PauseSong();
            }

            SetActiveObj(GameObj[0].gameObject, false);
            SetActiveObj(GameObj[1].gameObject, true);
        }

    }

    public void AddSetActivePreviewEventListener(bool arg)
    {
        // With no subscribers the call does nothing.
        if (SetActiveEvent != null)
        {
            SetActiveEvent(this, new SetActivePreviewEventArgs(arg));
        }
    }

    private void OnEnable()
    {
        // Start subscribes the first time; a later enable applies the active camera again and
        // subscribes anew, since OnDisable unsubscribed.
        if (_cameraController != null)
        {
            GetCammeraMode();
        }
    }

    private void OnDisable()
    {
        if (_cameraController != null)
        {
            _cameraController.OnStartSwitchCameraed -= new EventHandler(OnStartSwitchCameraEvent);
        }

        if (_cameraController != null)
        {
            _cameraController.IsChangePitch = false;
        }
    }

    private void OnDestroy()
    {
        // IsChangePitch is reset here as well, so it is left off however this object goes away.
        if (_cameraController != null)
        {
            _cameraController.IsChangePitch = false;
        }
    }
}
