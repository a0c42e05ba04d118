/*
 * Rotates this object from a quaternion held in the face-data behaviour's rotation coefficient
 * set, optionally smoothed, and eases it back to the starting rotation when tracking is lost. The
 * coefficient set is fetched once in Start and read every frame in Update.
 */
using UnityEngine;

public class BundleAvatarRotateByVerticalScreenBehaviour : MonoBehaviour
{

    private GameObject _currentAvatar = null;
    private Quaternion _currentAvatarRotation;
    private Quaternion _oriAvatarRotation;
    public Camera MainCam;
    public GetMutilPeopleFaceIdBehaviour _getMutilPeopleFaceIdBehaviour;
    public int FaceId;
    public float FocalLengthScale = 1f;
    /// <summary>
    /// Stays null if no face-data behaviour is found, and Update then does nothing at all.
    /// </summary>
    private CFaceUnityCoefficientSet RotationData;
    public float RotateSpeed = 5f;
    /// <summary>
    /// Chooses between smoothing with Slerp and snapping straight to the tracked rotation while a
    /// face is tracked. Loss of tracking always uses Slerp.
    /// </summary>
    public bool iSSlerpRotationFlag = true;//是否平滑;
    void Awake()
    {
        if (_getMutilPeopleFaceIdBehaviour == null)
        {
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

    void Start()
    {
        if (_getMutilPeopleFaceIdBehaviour)
        {
            // Fetched in Start rather than Awake so the face-data behaviour has run its own Awake
            // first.
            RotationData = _getMutilPeopleFaceIdBehaviour.GetMRotationData();
        }
    }

    void SetFOV()
    {
        if (MainCam == null)
        {
            MainCam = GameObject.FindGameObjectWithTag("FaceUnityCamera").GetComponent<Camera>();
        }
        UtilHelper.SetCameraFOV(MainCam, FocalLengthScale);
    }
    /// <summary>
    /// Kept between frames, but recomputed in full before each use.
    /// </summary>
    private Quaternion targetRotation;
    void Update()
    {
        if (RotationData == null)
        {
            return;
        }
        if (_currentAvatar != null)
        {
            if (FaceunityWorker.fu_IsTracking() != 0)
            {
                // m_data must hold at least four values, read as x, y, z, w. The tracked rotation
                // is multiplied in front of the rest rotation, so it is applied on top of the
                // starting pose.
                targetRotation = new Quaternion(RotationData.m_data[0], RotationData.m_data[1], RotationData.m_data[2], RotationData.m_data[3]) * _currentAvatarRotation;
                if (iSSlerpRotationFlag)
                {
                    // t = Time.deltaTime * RotateSpeed closes a fixed fraction of the gap each
                    // frame. At 60 fps and speed 5, t is about 0.083, covering about 8% of the
                    // remaining angle per frame. Slerp clamps t at 1, so a long frame or high
                    // speed snaps straight to the target.
                    _currentAvatar.transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * RotateSpeed);
                }
                else
                {
                    _currentAvatar.transform.rotation = targetRotation;
                }
            }
            else//不识别;
            {
                // Easing back uses the same per-frame fraction as tracked smoothing, so the return
                // to the starting pose is gradual rather than instant.
                targetRotation = _oriAvatarRotation;
                _currentAvatar.transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * RotateSpeed);
            }
        }
    }
}
