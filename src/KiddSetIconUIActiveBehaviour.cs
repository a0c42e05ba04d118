/*
 * Hides the UICameraObj controls while a recording, a photo capture or a speech check is running,
 * and shows them again when it ends. Start subscribes lambdas to CameraController and
 * AttachKiddEffectAvatarBySpeechBehaviour events to do this. Two flags, _isOnCheck and
 * _isRecording, decide whether an end event may show the controls again. The busy and recording
 * flags on a SetActiveBootTextBehaviour found in the scene are kept in step with them.
 */
using UnityEngine;
using NatCamU.Core;
using UnityEngine.UI;
// ReSharper disable PossibleNullReferenceException

public class KiddSetIconUIActiveBehaviour : MonoBehaviour
{
    public CameraController CameraController;
    public GameObject UICameraObj;
    public AttachKiddEffectAvatarBySpeechBehaviour AttachKiddEffectAvatarBySpeechBehaviour;
    /// <summary>
    /// True between OnCheckedStarted and OnCheckedEnded; a switch away from the front camera or
    /// OnDisable also clears it. While it is true, capture end events leave the controls hidden.
    /// </summary>
    private bool _isOnCheck = false;

    private SetActiveBootTextBehaviour _setActiveBootTextBehaviour;
    private bool _isRecording = false;
    private void Start()
    {
        if (CameraController == null)
        {
            CameraController = FindObjectOfType<CameraController>();
        }

        if(_setActiveBootTextBehaviour == null)
        {
            _setActiveBootTextBehaviour = FindObjectOfType<SetActiveBootTextBehaviour>();
        }

        if(_setActiveBootTextBehaviour != null)
        {
            _setActiveBootTextBehaviour.IsBusyShowTextFlag = false;
        }

        SetEventAction();
    }

    private void SetEventAction()
    {
        if (CameraController != null)
        {
            CameraController.OnStartRecorded += (s, t) =>
            {
                SetActiveObj(false);
                _isRecording = true;
                if (_setActiveBootTextBehaviour != null)
                {
                    _setActiveBootTextBehaviour.IsRecording = true;
                }
            };

            CameraController.OnStopRecorded += (s, t) =>
            {
                _isRecording = false;
                if (_setActiveBootTextBehaviour != null)
                {
                    _setActiveBootTextBehaviour.IsRecording = false;
                }
                // Recording end shows the controls only when no check is running. Photo end below
                // checks the same flag but not _isRecording.
                if (_isOnCheck == false)
                {
                    SetActiveObj(true);
                }
            };

            CameraController.OnStratTakePhotoed += (s, t) =>
            {
                SetActiveObj(false);
            };

            CameraController.OnStopTakePhotoed += (s, t) =>
            {
                if (_isOnCheck == false)
                {
                    SetActiveObj(true);
                }
            };
            CameraController.OnStartSwitchCameraed += (s, t) =>
            {
                // Only when NatCam reports a camera other than the front camera does the switch
                // cancel a running check and show the controls again, unless a recording is in
                // progress.
                if (NatCam.Camera != DeviceCamera.FrontCamera)
                {
                    _isOnCheck = false;
                    if (_setActiveBootTextBehaviour != null)
                    {
                        _setActiveBootTextBehaviour.IsBusyShowTextFlag = false;
                    }
                    if(!_isRecording)
                    {
                        SetActiveObj(true);
                    }

                }
            };
        }

        if (AttachKiddEffectAvatarBySpeechBehaviour != null)
        {
            AttachKiddEffectAvatarBySpeechBehaviour.OnCheckedStarted += (s, t) =>
            {
                // The hide call runs before _isOnCheck is set because SetActiveObj ignores hide
                // requests during a check. Swapping these lines would leave the controls visible.
                SetActiveObj(false);
                _isOnCheck = true;
                if (_setActiveBootTextBehaviour != null)
                {
                    _setActiveBootTextBehaviour.IsBusyShowTextFlag = true;
                }
            };
            AttachKiddEffectAvatarBySpeechBehaviour.OnCheckedEnded += (s, t) =>
            {
                _isOnCheck = false;
                if (_setActiveBootTextBehaviour != null)
                {
                    _setActiveBootTextBehaviour.IsBusyShowTextFlag = false;
                }

                if(!_isRecording)
                {
                    SetActiveObj(true);
                }

            };
        }
    }

    /// <summary>
    /// 设置检测到有效英雄的时候，隐藏掉底部操作按钮
    /// </summary>
    /// <param name="flag"></param>
    private void SetActiveObj(bool flag)
    {
        // Hiding is skipped during a check, since the check already hid the controls. Showing is
        // never blocked here, so callers test _isOnCheck and _isRecording themselves.
        if (flag == false && _isOnCheck)
        {
            return;
        }

        if (UICameraObj)
        {
            UICameraObj.SetActive(flag);
        }
    }

    private void OnDisable()
    {
        // Resets the check state and the busy flag, but leaves UICameraObj's visibility as it was.
        _isOnCheck = false;
        if(_setActiveBootTextBehaviour != null)
        {
            _setActiveBootTextBehaviour.IsBusyShowTextFlag = false;
        }
    }
}
