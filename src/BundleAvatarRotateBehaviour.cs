/*
 * Rotates this object with the tracked face through the face-data behaviour and snaps it back to
 * its starting rotation when tracking stops. No position is applied and the camera is not toggled,
 * but the camera field of view is still set in Awake.
 */
using UnityEngine;

public class BundleAvatarRotateBehaviour : MonoBehaviour
{

    private GameObject _currentAvatar = null;
    private Quaternion _currentAvatarRotation;
    /// <summary>
    /// Holds the same value as _currentAvatarRotation. One serves as the base passed for tracked
    /// rotation, and the other is restored on tracking loss.
    /// </summary>
    private Quaternion _oriAvatarRotation;
    public Camera MainCam;
    float[] _rotationSet;
    public GetMutilPeopleFaceIdBehaviour _getMutilPeopleFaceIdBehaviour;
    public int FaceId;
    public float FocalLengthScale = 1f;
    void Awake()
    {
        if (_getMutilPeopleFaceIdBehaviour == null)
        {
            // Falls back to a face-data behaviour on the same object when none is assigned in the
            // inspector.
            _getMutilPeopleFaceIdBehaviour = GetComponent<GetMutilPeopleFaceIdBehaviour>();
        }
        if (_getMutilPeopleFaceIdBehaviour)
        {
            FaceId = _getMutilPeopleFaceIdBehaviour.FaceId;
        }
        _currentAvatar = gameObject;
        _currentAvatarRotation = _currentAvatar.transform.rotation;
        _oriAvatarRotation = _currentAvatar.transform.rotation;
        SetFOV();
    }

    void SetFOV()
    {
        if (MainCam == null)
        {
            MainCam = GameObject.FindGameObjectWithTag("FaceUnityCamera").GetComponent<Camera>();
        }
        UtilHelper.SetCameraFOV(MainCam, FocalLengthScale);
    }

    void Update()
    {
        if (_currentAvatar != null)
        {
            if (FaceunityWorker.fu_IsTracking() != 0)
            {
                if (_getMutilPeopleFaceIdBehaviour != null)
                {
                    _getMutilPeopleFaceIdBehaviour.SetRotaData(_currentAvatar, _currentAvatarRotation, _rotationSet, 1.0f);
                }
            }
            else//不识别;
            {
                // The reset is immediate, with no easing. Each untracked frame rewrites the
                // starting rotation.
                _currentAvatar.transform.rotation = _oriAvatarRotation;
            }
        }
    }
}
