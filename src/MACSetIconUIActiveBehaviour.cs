using UnityEngine;

/// <summary>
/// Hides UICameraObj while a recording or photo is in progress and shows it again when either one
/// stops.
/// </summary>
public class MACSetIconUIActiveBehaviour : MonoBehaviour 
{
    #region Pulice Members
    public CameraController CameraController;  
    public GameObject UICameraObj;
    #endregion
    private System.EventHandler _onStartRecorded, _onStopRecorded, _onStratTakePhotoed, _onStopTakePhotoed;
    #region MonoBehavior Methods
    void Start() 
    {
        // When no CameraController is assigned or found in the scene, no handlers are added and
        // the icon keeps its current state.
        if(CameraController == null)
            CameraController = FindObjectOfType<CameraController>();
        SetEventAction();
    }
    // The camera controller may outlive this object, so the handlers come off when it goes.
    void OnDestroy()
    {
        if(CameraController != null)
        {
            CameraController.OnStartRecorded -= _onStartRecorded;
            CameraController.OnStopRecorded -= _onStopRecorded;
            CameraController.OnStratTakePhotoed -= _onStratTakePhotoed;
            CameraController.OnStopTakePhotoed -= _onStopTakePhotoed;
        }
    }
    #endregion
    #region Private Methods
    private void SetEventAction()
    {
        if(CameraController != null)
        {
            //OnStartRecorded
            CameraController.OnStartRecorded += _onStartRecorded = (s,t) =>
            {
                SetActiveObj(false);
            };
            //OnStopRecorded
            CameraController.OnStopRecorded += _onStopRecorded = (s, t) =>
            {
                SetActiveObj(true);
            };
            //OnStratTakePhotoed
            CameraController.OnStratTakePhotoed += _onStratTakePhotoed = (s, t) =>
            {
                SetActiveObj(false);
            };
            //OnStopTakePhotoed
            CameraController.OnStopTakePhotoed += _onStopTakePhotoed = (s, t) =>
            {
                SetActiveObj(true);
            };
        }
    }
    private void SetActiveObj(bool flag)
    {
        // A missing UICameraObj is ignored.
        if(UICameraObj)
            UICameraObj.SetActive(flag);
    }
    #endregion
}
