/*
 * Hides UICameraObj while a recording or photo capture runs and shows it again when that stops.
 * Start uses the assigned CameraController or else the first one found in the scene, then adds
 * four handlers to its events. If no controller is found, nothing is subscribed and the object is
 * never toggled.
 */
using UnityEngine;

public class MACSetIconUIActiveBehaviour : MonoBehaviour 
{
    #region Pulice Members
    public CameraController CameraController;  
    public GameObject UICameraObj;
    #endregion
    #region MonoBehavior Methods
    void Start() 
    {
        if(CameraController == null)
            CameraController = FindObjectOfType<CameraController>();
        SetEventAction();
    }
    #endregion
    #region Private Methods
    /// <summary>
    /// Handlers are added once, in Start, and not removed here.
    /// </summary>
    private void SetEventAction()
    {
        if(CameraController != null)
        {
            //OnStartRecorded
            CameraController.OnStartRecorded += (s,t) =>
            {
                SetActiveObj(false);
            };
            //OnStopRecorded
            CameraController.OnStopRecorded += (s, t) =>
            {
                SetActiveObj(true);
            };
            //OnStratTakePhotoed
            CameraController.OnStratTakePhotoed += (s, t) =>
            {
                SetActiveObj(false);
            };
            //OnStopTakePhotoed
            CameraController.OnStopTakePhotoed += (s, t) =>
            {
                SetActiveObj(true);
            };
        }
    }
    /// <summary>
    /// Does nothing while UICameraObj is unassigned or destroyed.
    /// </summary>
    private void SetActiveObj(bool flag)
    {
        if(UICameraObj)
            UICameraObj.SetActive(flag);
    }
    #endregion
}
