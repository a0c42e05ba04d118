/*
 * Tracks this object's pose from the face data, shows the face camera only while tracking, and
 * plays a scale-up tween the first time each tracking episode begins. On tracking loss it stops
 * the tween and sets the scale to OriScale, which is zero by default. The isSetScaleBig flag ties
 * the two branches together, so the tween starts once per episode and the reset runs once per
 * loss.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(GetMutilPeopleFaceIdBehaviour))]
public class BundleAvatarUpdateScaleBehaviour : MonoBehaviour
{
    private GameObject _currentAvatar = null;
    private Quaternion _currentAvatarRotation;

    public Camera MainCam;
    float[] _translationSet;
    float[] _rotationSet;

    private GetMutilPeopleFaceIdBehaviour _getMutilPeopleFaceIdBehaviour;
    public int FaceId;

    public float ScaleDelayTime = 0;
    public float FocalLengthScale = 1f;
    public bool IsCanShowCamera = true;
    public float ScaleTime = 0.4f;
    public float ScaleSpeed = 10f;
    /// <summary>
    /// Final scale of the tween. Awake multiplies it by the aspect value when that value exceeds 1.
    /// </summary>
    public Vector3 TargetScale = new Vector3(1f,1f,1f);
    public Vector3 OriScale = new Vector3(0f,0f,0f);
    /// <summary>
    /// Public and false at start, so the first tracked frame launches the tween. Before that frame
    /// the object keeps its scene scale, because OriScale is applied only after a tracking loss.
    /// </summary>
    public bool isSetScaleBig = false;
    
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
        SetFOV();
        

        // With an aspect value of 1.5, the default target (1, 1, 1) becomes (1.5, 1.5, 1.5).
        // Values of 1 or below leave the target unchanged.
        float value = UtilHelper.GetAspectValue();
        if (value > 1f)
        {
            TargetScale = TargetScale * UtilHelper.GetAspectValue();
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


    void Update()
    {
        if (_currentAvatar != null)
        {
            if (FaceunityWorker.fu_IsTracking() != 0)
            {
                if (MainCam.enabled == false)
                {
                    MainCam.enabled = true;
                }
                if (_getMutilPeopleFaceIdBehaviour != null)
                {
                    _getMutilPeopleFaceIdBehaviour.SetTranAndRotaData(_currentAvatar, _currentAvatarRotation, _translationSet, _rotationSet, 1.0f);
                }

                // The flag flips before the tween starts, so later tracked frames do not restart
                // the tween while it is still running.
                if (isSetScaleBig == false)
                {
                    isSetScaleBig = true;
                    SetItweenScaleAction(this.gameObject);
                }
                  
            }
            else
            {
                if (MainCam.enabled == true)
                {
                    MainCam.enabled = false;
                }
                if (isSetScaleBig == true)
                {
                    isSetScaleBig = false;
                    // The default OriScale of zero hides the object while no face is tracked; a
                    // scale tween still delayed or running would grow it back.
                    iTween.Stop(gameObject);
                    transform.localScale =  OriScale;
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

    /// <summary>
    /// Builds the iTween argument table from the public tuning fields and starts a scale animation
    /// on the given object toward TargetScale.
    /// </summary>
    private void SetItweenScaleAction(GameObject curObj)
    {
        Hashtable hashs = new Hashtable();
        hashs.Add("delaytime", ScaleDelayTime);
        hashs.Add("time", ScaleTime);
        hashs.Add("speed", ScaleSpeed);
        hashs.Add("scale", TargetScale);
        iTween.ScaleTo(curObj, hashs);
    }
}
