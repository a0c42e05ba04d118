/*
 * On Awake, uses the camera tagged FaceUnityCamera if MainCam is unset, and passes it with
 * FocalLengthScale to UtilHelper.SetCameraFOV.
 */
using UnityEngine;

public class SetFaceUnityFOVBehaviour : MonoBehaviour
{
    public Camera MainCam;

   public float FocalLengthScale=3;

    void Awake()
    {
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
}
