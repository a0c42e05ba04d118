/*
 * Keeps the preview window's on/off state in PlayerPrefs, applies it at start, and reports each
 * change to native code and to statistics. A per-frame coroutine shows NoPermissionObj while
 * camera permission is missing, if CanOnPermissionFlag is set. The same coroutine swaps the
 * face-check images with tracking and tells native code only when tracking starts or stops.
 */
using NatCamU.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public  class ESSetPreviewWindowBehaviour : MonoBehaviour
{
    public GameObject PreviewWindowObj;
    private int trackCount;
    private int _lastTrackCount;
    public bool CanOnPermissionFlag;
    public GameObject[] ImageCheckSet;
    public GameObject NoPermissionObj;

    void Awake()
    {
        // Seeds the default on first run so Start reads a value. Field initializers run before
        // Awake, so the key name is already set even though it is declared further down.
        if (!PlayerPrefs.HasKey(PreviewWindowKeyName))
        {
            Debug.Log(PreviewWindowKeyName + " Key不存在！");
            SetPreviewWindowStatusAction(PreviewWindowSwitch);
        }
    }

    public string PreviewWindowSwitch = "1";
    public string PreviewWindowKeyName = "PreviewWindowStatus";

    /// <summary>
    /// isSave also stores the new state. isStart only chooses which statistics event name is sent.
    /// </summary>
    public void SetPreviewWindowObj(bool  flag, bool isSave = false, bool isStart= false)
    {
        if(isSave)
        {
            SetPreviewWindowStatusAction(flag ? "1" : "0");
        }
        if (PreviewWindowObj)
            PreviewWindowObj.SetActive(flag);

        //传递给native
        DllImportHelper.GetPreviewWindowStatus(flag ? "1" : "0");

        //传递data数据
        if(isStart)
        {
           if(SetDataStatisticsHelper.GetInStance() != null)
                    SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(9, 0, 0, flag ? 1 : 0, "", "previewwindowappstartup");// 预览窗口状态，伴随app启动
        }
        else
        {
            if(SetDataStatisticsHelper.GetInStance() != null)
                    SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(9, 0, 0, flag ? 1 : 0, "", "previewwindowswitch"); //预览窗口开关
        }
    }

    /// <summary>
    /// Turns the window off and keeps that choice for later runs.
    /// </summary>
    public void SetSmallerPreviewWindowAction()
    {
        SetPreviewWindowObj(false, true);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Any stored value other than "1" counts as off.
        SetPreviewWindowObj(GetPreviewWindowStatusAction() == "1" ? true : false, false, true);                    
        StartCoroutine("UpdateCheckCor");
    }

     IEnumerator UpdateCheckCor()
    {
        while (this.enabled)
        {
            // A plain value makes the coroutine wait one frame.
            yield return 5;
            if (CanOnPermissionFlag)
            {
                if (!NatCam.Implementation.HasPermissions)
                {
                    if (NoPermissionObj && !NoPermissionObj.activeSelf)
                    {
                        NoPermissionObj.SetActive(true);
                    }
                }
                else
                {
                    if (NoPermissionObj && NoPermissionObj.activeSelf)
                    {
                        NoPermissionObj.SetActive(false);
                    }
                }
            }
            trackCount = FaceunityWorker.fu_IsTracking();
            // A non-empty ImageCheckSet needs at least two entries: [0] is shown while no face is
            // tracked and [1] while one is.
            if(ImageCheckSet.Length >0)
            {
                if(trackCount != 0)
                {
                    ImageCheckSet[0].SetActive(false);
                    ImageCheckSet[1].SetActive(true);
                    // _lastTrackCount starts at 0, so native code hears "1" the first time a face
                    // appears. It hears "0" only after a face has been seen and then lost.
                    if(_lastTrackCount == 0)
                    {
                        _lastTrackCount = 1;
                        DllImportHelper.GetFuTrackingStatus(trackCount == 0 ? "0" : "1");
                    }
                }
                else
                {
                    ImageCheckSet[0].SetActive(true);
                    ImageCheckSet[1].SetActive(false);
                    if(_lastTrackCount == 1)
                    {
                        _lastTrackCount = 0;
                        DllImportHelper.GetFuTrackingStatus(trackCount == 0 ? "0" : "1");
                    }
                }
            }
        }
    }

    void SetPreviewWindowStatusAction(string previewWindowSwitch)
    {
        PlayerPrefs.SetString(PreviewWindowKeyName, previewWindowSwitch);
    }

    /// <summary>
    /// Returns an empty string when the key is missing, which Start treats as off.
    /// </summary>
    string GetPreviewWindowStatusAction()
    {
        return PlayerPrefs.GetString(PreviewWindowKeyName);
    }
}
