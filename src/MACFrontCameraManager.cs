/*
 * Switches the front-camera view between Avatar, Mask and CosPlay by activating one ObjSet entry
 * and reporting a filter/mode name pair through
 * DllImportHelper.SetFilterMACButtonClickCountStatus. The public SetActive methods act as toggle
 * callbacks: each one works only when its toggle is on and the mode is actually changing, then
 * reports, updates CurrentFrontCamerarSwitchMode and shows the matching object. OnEnable reports
 * the current mode and Start shows its object. Start indexes ObjSet by the enum's integer value
 * while the public methods use 0, 1 and 2, so the two agree only if Avatar, Mask and CosPlay have
 * those values.
 */
using Live2D.Cubism.Rendering;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MACFrontCameraManager : MonoBehaviour
{
    #region Private Members
    private CoNanTotalManager _coNanTotalManager;
    #endregion
    #region Public
    public GameObject PreviewObj;
    /// <summary>
    /// Index order must match TogglesSet: entry 0 Avatar, 1 Mask, 2 CosPlay.
    /// </summary>
    public List<GameObject> ObjSet = new List<GameObject>();
    public List<Toggle> TogglesSet = new List<Toggle>();
    /// <summary>
    /// FilterName is always sent as the first argument, paired with one of the three mode names.
    /// </summary>
    public string FilterName = "kidd_mac";
    public string FilterAvatarName = "kidd_mac_avatar";
    public string FilterMaskName = "kidd_mac_mask";
    public string FilterCosPlayName = "kidd_mac_cosplay";
    public FrontCamerarSwitchMode CurrentFrontCamerarSwitchMode;
    #endregion
    #region MonoBehavior Member
    /// <summary>
    /// Start shows the ObjSet entry of CurrentFrontCamerarSwitchMode.
    /// </summary>
    void Start()
    {
        SetActiveObj((int)CurrentFrontCamerarSwitchMode);
    }
    private void OnEnable()
    {
        // Runs every time the component is enabled, so the current mode is reported again each
        // time.
        SetDefaultMACClickCount(CurrentFrontCamerarSwitchMode);
    }

    #endregion
    #region Public Methods
    public void SetActiveAvatar()
    {
        // Returns when the toggle is off, so the off-callback of a deselected toggle does nothing,
        // and also when this mode is already current, so it is not reported twice.
        if (!TogglesSet[0].isOn || CurrentFrontCamerarSwitchMode == FrontCamerarSwitchMode.Avatar)
            return;
        // Reports before the mode field changes, so a failing call leaves both the mode and the
        // shown object unchanged.
        SetMACClickCount(FilterName, FilterAvatarName);
        CurrentFrontCamerarSwitchMode = FrontCamerarSwitchMode.Avatar;
        SetActiveObj(0);
    }
    public void SetActiveMask()
    {
        if (!TogglesSet[1].isOn || CurrentFrontCamerarSwitchMode == FrontCamerarSwitchMode.Mask)
            return;
        SetMACClickCount(FilterName, FilterMaskName);
        CurrentFrontCamerarSwitchMode = FrontCamerarSwitchMode.Mask;
        SetActiveObj(1);
    }
    public void SetActiveCosPlay()
    {
        if (!TogglesSet[2].isOn || CurrentFrontCamerarSwitchMode == FrontCamerarSwitchMode.CosPlay)
            return;
        SetMACClickCount(FilterName, FilterCosPlayName);
        CurrentFrontCamerarSwitchMode = FrontCamerarSwitchMode.CosPlay;
        SetActiveObj(2);
    }
    #endregion
    #region Private Methods
    /// <summary>
    /// An index outside the list hides every entry; for example index 3 with three entries
    /// deactivates all of them.
    /// </summary>
    private void SetActiveObj(int index)
    {   
        if (ObjSet.Count <= 0)
            return;
        for (int i = 0; i < ObjSet.Count; i++)
        {
            if (i == index)
            {
                ObjSet[index].SetActive(true);
            }
            else
            {
                ObjSet[i].SetActive(false);
            }
        }
    }
    private void OnDisable()
    {
    }
    #endregion
    #region Preview Obj
    private void GetPreviewObj()
    {
        if (PreviewObj == null)
        {
            PreviewObj = GameObject.FindGameObjectWithTag("CameraView").gameObject;
        }
    }
    private void SetActivePreview(bool isActive)
    {
        if (PreviewObj != null)
        {
            PreviewObj.SetActive(isActive);
        }
    }
    #endregion
    #region MAC
    private void SetMACClickCount(string filterName, string modeName)
    {
        DllImportHelper.SetFilterMACButtonClickCountStatus(filterName, modeName);
    }
    /// <summary>
    /// Modes other than the three listed report nothing.
    /// </summary>
    private void SetDefaultMACClickCount(FrontCamerarSwitchMode frontCameraMode)
    {
        switch(frontCameraMode)
        {
            case FrontCamerarSwitchMode.Avatar:
                SetMACClickCount(FilterName, FilterAvatarName);
            break;
            case FrontCamerarSwitchMode.Mask:
                SetMACClickCount(FilterName, FilterMaskName);
                break;
            case FrontCamerarSwitchMode.CosPlay:
                SetMACClickCount(FilterName, FilterCosPlayName);
                break;
            default:
                break;
        }
    }
    #endregion
}
