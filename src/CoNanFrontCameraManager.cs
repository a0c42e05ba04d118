/*
 * Switches the front-camera view among three modes: Avatar, Mask and CosPlay. Each mode is tied by
 * index 0, 1 and 2 to one entry of ObjSet and one toggle of TogglesSet. A toggle handler changes
 * CurrentFrontCamerarSwitchMode, shows only that mode's object, and reports the mode's filter-name
 * pair through DllImportHelper. OnEnable reports the pair for the current mode without changing
 * what is shown. Start picks the object by casting the mode to int, but the handlers use the fixed
 * indices 0, 1 and 2, so the enum values must match those indices for both paths to agree.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoNanFrontCameraManager : MonoBehaviour
{
    private CoNanTotalManager _coNanTotalManager;

    public GameObject PreviewObj;

    public FrontCamerarSwitchMode CurrentFrontCamerarSwitchMode;

    public List<GameObject> ObjSet = new List<GameObject>();

    public List<Toggle> TogglesSet = new List<Toggle>();

    public string FilterName = "conan_mac";

    public string FilterAvatarName = "conan_mac_avatar";

    public string FilterMaskName = "conan_mac_mask";

    public string FilterCosPlayName = "conan_mac_cosplay";

    // Start is called before the first frame update
    void Start()
    {
        // Start shows the entry of CurrentFrontCamerarSwitchMode, the mode set in the inspector.
        SetActiveObj((int)CurrentFrontCamerarSwitchMode);
    }

    private void OnEnable()
    {
        SetDefaultMACClickCount(CurrentFrontCamerarSwitchMode);
    }

    public void SetActiveAvatar()
    {
        // Returns unless toggle 0 is on and Avatar is not already the mode, so the filter is not
        // reported again when a toggle turns off or the active mode is clicked a second time.
        if (!TogglesSet[0].isOn || CurrentFrontCamerarSwitchMode == FrontCamerarSwitchMode.Avatar) return;

        CurrentFrontCamerarSwitchMode = FrontCamerarSwitchMode.Avatar;
        SetActiveObj(0);
        SetMACClickCount(FilterName, FilterAvatarName);
    }

    public void SetActiveMask()
    {
        // Same guard as the Avatar handler, applied to toggle 1 and the Mask mode.
        if (!TogglesSet[1].isOn || CurrentFrontCamerarSwitchMode == FrontCamerarSwitchMode.Mask) return;

        CurrentFrontCamerarSwitchMode = FrontCamerarSwitchMode.Mask;
        SetActiveObj(1);
        SetMACClickCount(FilterName, FilterMaskName);
    }

    public void SetActiveCosPlay()
    {
        // Same guard as the Avatar handler, applied to toggle 2 and the CosPlay mode.
        if (!TogglesSet[2].isOn || CurrentFrontCamerarSwitchMode == FrontCamerarSwitchMode.CosPlay) return;

        CurrentFrontCamerarSwitchMode = FrontCamerarSwitchMode.CosPlay;
        SetActiveObj(2);
        SetMACClickCount(FilterName, FilterCosPlayName);
    }

    /// <summary>
    /// Activates ObjSet[index] and deactivates all the others; an index outside the list
    /// deactivates every entry, and an empty list is left untouched.
    /// </summary>
    private void SetActiveObj(int index)
    {
        if (ObjSet.Count <= 0) return;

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

    private void GetPreviewObj()
    {
        // The object tagged CameraView is looked up only while PreviewObj is unset, so an object
        // assigned in the inspector takes precedence.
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

    private void SetMACClickCount(string filterName, string modeName)
    {
        // Every mode sends the shared FilterName together with its own mode name, for example
        // "conan_mac" with "conan_mac_mask" for Mask.
        DllImportHelper.SetFilterMACButtonClickCountStatus(filterName, modeName);
    }

    private void SetDefaultMACClickCount(FrontCamerarSwitchMode frontCameraMode)
    {
        // A mode other than the three listed reports nothing.
        switch (frontCameraMode)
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
}
