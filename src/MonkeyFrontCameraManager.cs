/*
 * Switches a front-camera view between avatar, mask and costume modes, selected through TogglesSet
 * entries 0, 1 and 2. Each switch shows the matching ObjSet entry and hides the camera preview for
 * avatar, showing it otherwise. It also reports the filter name and mode name through
 * DllImportHelper. OnEnable applies the preview state and report for the current mode, and
 * OnDisable leaves the preview shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NatCamU.Core;
using System.Linq;

public class MonkeyFrontCameraManager : MonoBehaviour
{
    public GameObject PreviewObj;
    public List<GameObject> ObjSet = new List<GameObject>();
    public List<Toggle> TogglesSet = new List<Toggle>();
    public FrontCamerarSwitchMode CurrentFrontCamerarSwitchMode;

    public string FilterName = "monkey_mac";
    public string FilterAvatarName = "monkey_mac_avatar";
    public string FilterMaskName = "monkey_mac_mask";
    public string FilterCosPlayName = "monkey_mac_cosplay";

    private void Start()
    {
        // Start shows the object of CurrentFrontCamerarSwitchMode (0 avatar, 1 mask, 2 costume),
        // matching the preview OnEnable set for that mode.
        SetActiveObj((int)CurrentFrontCamerarSwitchMode);
    }

    private void OnEnable()
    {
        GetPreviewObj();

        if (CurrentFrontCamerarSwitchMode == FrontCamerarSwitchMode.Avatar)
        {
            SetActivePreview(false);
        }
        else
        {
            SetActivePreview(true);
        }

        SetDefaultMACClickCount(CurrentFrontCamerarSwitchMode);
    }

    public void SetActiveAvatar()
    {
        // Returns when toggle 0 is off or the mode is already avatar, so the same mode is never
        // reported twice in a row. TogglesSet needs at least three entries, or the mask and
        // costume methods throw on indexing.
        if (TogglesSet[0].isOn == false || CurrentFrontCamerarSwitchMode == FrontCamerarSwitchMode.Avatar)
        {
            return;
        }

        SetMACClickCount(FilterName, FilterAvatarName);
        CurrentFrontCamerarSwitchMode = FrontCamerarSwitchMode.Avatar;
        SetActivePreview(false);
        SetActiveObj(0);
    }

    public void SetActiveMask()
    {
        if (TogglesSet[1].isOn == false || CurrentFrontCamerarSwitchMode == FrontCamerarSwitchMode.Mask)
        {
            return;
        }

        SetMACClickCount(FilterName, FilterMaskName);
        CurrentFrontCamerarSwitchMode = FrontCamerarSwitchMode.Mask;
        SetActivePreview(true);
        SetActiveObj(1);
    }

    public void SetActiveCosPlay()
    {
        if (TogglesSet[2].isOn == false || CurrentFrontCamerarSwitchMode == FrontCamerarSwitchMode.CosPlay)
        {
            return;
        }

        SetMACClickCount(FilterName, FilterCosPlayName);
        CurrentFrontCamerarSwitchMode = FrontCamerarSwitchMode.CosPlay;
        SetActivePreview(true);
        SetActiveObj(2);
    }

    private void SetActiveObj(int index)
    {
        if (ObjSet.Count <= 0)
        {
            return;
        }

        // Activates only ObjSet[index] and deactivates the rest. An index outside the list, e.g. 5
        // with three objects, deactivates all of them.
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
        // Leaves the preview visible once this manager is disabled, even if avatar mode had hidden
        // it.
        SetActivePreview(true);
    }

    private void GetPreviewObj()
    {
        if (PreviewObj == null)
        {
            // FindGameObjectWithTag finds only active objects, so when PreviewObj is unassigned an
            // active object tagged CameraView must exist when this is enabled.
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
        DllImportHelper.SetFilterMACButtonClickCountStatus(filterName, modeName);
    }

    private void SetDefaultMACClickCount(FrontCamerarSwitchMode frontCameraMode)
    {
        // Called from OnEnable, so the native side hears the current mode each time the manager is
        // enabled, even without a toggle change. A mode outside the three cases reports nothing.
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
