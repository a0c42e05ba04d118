/*
 * Drives the position and rotation of this object from the tracked face while also switching the
 * face camera on or off with tracking. Awake captures the rest rotation and sets the camera field
 * of view. Update hands that rotation to the face-data behaviour on every tracked frame.
 */
using UnityEngine;

public class BundleAvatarExpressShowBehaviour : MonoBehaviour
{
    private GameObject _currentAvatar = null;
    private Quaternion _currentAvatarRotation;
    public Camera MainCam;
    float[] _translationSet;
    float[] _rotationSet;
    public GetMutilPeopleFaceIdBehaviour GetMutilPeopleFaceIdBehaviour;
    public int FaceId;
    public float FocalLengthScale = 1f;
    public bool IsCanShowCamera = true;
    /// <summary>
    /// The face-data behaviour is taken only from the inspector field here. There is no
    /// GetComponent fallback, unlike the sibling behaviours.
    /// </summary>
    void Awake()
    {
        if (GetMutilPeopleFaceIdBehaviour)
        {
            FaceId = GetMutilPeopleFaceIdBehaviour.FaceId;
        }
        _currentAvatar = gameObject;
        _currentAvatarRotation = _currentAvatar.transform.rotation;
        SetFOV();
    }
    void SetFOV()
    {
        if (MainCam == null)
        {
            // Without an assigned camera, an object tagged "FaceUnityCamera" with a Camera must
            // exist. Otherwise this line throws in Awake.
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
                // The camera is enabled while tracking and disabled in the else branch, so the
                // avatar is rendered only while a face is tracked.
                if (MainCam.enabled == false)
                {
                    MainCam.enabled = true;
                }
                if (GetMutilPeopleFaceIdBehaviour != null)
                {
                    // Passes the rest rotation captured in Awake, not the current one, so the
                    // tracked pose does not build on the previous frame's result.
                    GetMutilPeopleFaceIdBehaviour.SetTranAndRotaData(_currentAvatar, _currentAvatarRotation, _translationSet, _rotationSet, 1.0f);

                }
            }
            else
            {
                if (MainCam.enabled == true)
                {
                    MainCam.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Leaves the camera on when this behaviour is switched off, since Update may have disabled it
    /// during a tracking loss.
    /// </summary>
    void OnDisable()
    {
        if (IsCanShowCamera)
        {
            if (MainCam.enabled == false)
            {
                MainCam.enabled = true;
            }
        }
    }
}
