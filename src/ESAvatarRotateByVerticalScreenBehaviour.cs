/*
 * Turns this avatar to follow the head rotation that face tracking reports for one face id. When
 * that face isn't tracked, the avatar eases back to its starting rotation relative to its parent.
 * Nothing happens until the tracking plugin is initialised. On the first frame that data is
 * available, the frame only caches the rotation-data object from the parent's face-id behaviour.
 */
using NatCamU.Core;
using UnityEngine;

public class ESAvatarRotateByVerticalScreenBehaviour : MonoBehaviour
{
    GameObject _currentAvatar;
    Quaternion _currentAvatarRotation;
    Quaternion _oriAvatarRotation;
    public GetMutilPeopleFaceIdBehaviour _getMutilPeopleFaceIdBehaviour;
    public int FaceId;
    public float RotateSpeed = 30;
    public float BackRotateSpeed = 2;
    public bool iSSlerpRotationFlag = true;
    CFaceUnityCoefficientSet RotationData;
    Quaternion targetRotation;
    Quaternion returntargetRotation;
    bool _pauseUpdate;
    void Awake()
    {
        if (_getMutilPeopleFaceIdBehaviour == null)
        {
            _getMutilPeopleFaceIdBehaviour = GetComponentInParent<GetMutilPeopleFaceIdBehaviour>();
        }
        if (_getMutilPeopleFaceIdBehaviour)
        {
            FaceId = _getMutilPeopleFaceIdBehaviour.FaceId;
        }
        _currentAvatar = this.gameObject;
        // Both start equal: the tracked pose builds on _currentAvatarRotation, and the untracked
        // ease-back aims at _oriAvatarRotation.
        _currentAvatarRotation = _currentAvatar.transform.localRotation;
        _oriAvatarRotation = _currentAvatar.transform.localRotation;
    }

    void Update()
    {
        if (FaceunityWorker.instance == null || FaceunityWorker.instance.m_plugin_inited == 0)
        {
            return;
        }
        // The data object is fetched once and cached, so that frame does no rotating.
        if (RotationData == null)
        {
            if (_getMutilPeopleFaceIdBehaviour)
                RotationData = _getMutilPeopleFaceIdBehaviour.GetMRotationData();

            return;
        }

        if (_currentAvatar != null)
        {

            // The tracked-face count must exceed the id: for FaceId 1, two faces must be tracked.
            if (FaceunityWorker.fu_IsTracking() <= _getMutilPeopleFaceIdBehaviour.FaceId)
            {
                targetRotation = this.transform.parent.rotation * _oriAvatarRotation;
                _currentAvatar.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetRotation, Time.deltaTime * BackRotateSpeed);
            }
            else
            {
                bool isFrontCamera =(NatCam.Camera.Facing == Facing.Front);
                bool isRearCamera = !isFrontCamera;

                if (isRearCamera)
                {
                    // Because q and -q are the same rotation, (-x, y, z, -w) equals (x, -y, -z,
                    // w). The rear camera therefore reverses the y and z turn directions.
                    targetRotation = new Quaternion(-RotationData.m_data[0], RotationData.m_data[1], RotationData.m_data[2], -RotationData.m_data[3]) * this.transform.parent.rotation * _currentAvatarRotation;
                }
                else
                {
                    targetRotation = new Quaternion(RotationData.m_data[0], RotationData.m_data[1], RotationData.m_data[2], RotationData.m_data[3]) * this.transform.parent.rotation * _currentAvatarRotation;
                }
                if (iSSlerpRotationFlag)
                {
                    // Example: RotateSpeed 30 at 60 fps gives t = 0.5, so each frame covers half
                    // the remaining angle. Slerp clamps t, so a value over 1 snaps to the target.
                    _currentAvatar.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetRotation, Time.deltaTime * RotateSpeed);
                }
                else
                {
                    _currentAvatar.transform.rotation = targetRotation;
                }
            }
        }
    }
}
