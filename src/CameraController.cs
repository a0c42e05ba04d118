/*
 * Runs capture on top of NatCam: camera switching, flash and torch, JPG photos read from the
 * rendered screen, and video recorded from OnFrameEndHandler's render texture. Each operation
 * raises a start event, reports its result to native code through DllImportHelper, then raises a
 * stop event. The flags _isTakePhoto, _isRecordVideo and _isCanSwtichCamera are set on entry and
 * block a second request until the running one ends. FlashOnFlag decides whether photos and
 * recordings turn the torch on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NatCamU.Core;
using NatCamU.Examples;
using System;
using System.IO;

public class CameraController : MonoBehaviour
{
   
    /// <summary>
    /// Every event is raised with this component's GameObject as sender and EventArgs.Empty.
    /// </summary>
    public event EventHandler OnStratTakePhotoed;    
    public event EventHandler OnStopTakePhotoed;    
    public event EventHandler OnStartRecorded;    
    public event EventHandler OnStopRecorded;
    public event EventHandler OnRecordCallBackStatused;
    public event EventHandler OnStartSwitchCameraed;
    public event EventHandler OnStopSwitchCameraed;

    /// <summary>
    /// 闪光灯开关状态
    /// </summary>
    public bool FlashOnFlag = false;

    IEnumerator _generateFlashPhotoCor = null; 

    bool _isTakePhoto = false;

    /// <summary>
    /// Cleared in StopRecordVideo, not when the save callback arrives.
    /// </summary>
    public bool _isRecordVideo = false;

    /// <summary>
    /// Records whether StartVideo turned the torch on, so StopRecordVideo turns off only that.
    /// </summary>
    bool _isRecordTorchOn = false;

    MiniCam _minigram;

    /// <summary>
    /// 截图保存位置
    /// </summary>
    private string _photoSavePath;

    /// <summary>
    /// 是否能够调用切换摄像头
    /// </summary>
    private bool _isCanSwtichCamera;

    /// <summary>
    /// 是否可以截图预览
    /// </summary>
    private bool _isCanPhotoPlayCamera;

    private int _screenWidth;
    private int _screenHight;

    /// <summary>
    /// Supplies the render texture that StartVideo records from; it is found in Start.
    /// </summary>
    private OnFrameEndHandler _onFrameEndHandler;

    /// <summary>
    /// 等待切换方式的状态
    /// </summary>
    public float WaitForReturnSwitchStatus = 0.5f;

    /// <summary>
    /// 等待闪光灯后执行的时间
    /// </summary>
    public float WaitForFlashOnTime = 1f;

    /// <summary>
    /// 变调开关
    /// </summary>
    public bool IsChangePitch = false;

    /// <summary>
    /// 降调参数
    /// </summary>
    public int PitchValue = 6;

    /// <summary>
    /// 视频码率
    /// </summary>
    public int VideoBitRateValue = 2764800;

    /// <summary>
    /// 视频宽
    /// </summary>
    public int VideoScreenWidth = 720;
    /// <summary>
    /// 视频高
    /// </summary>
    public int VideoScreenHeight = 1280;

    /// <summary>
    /// 是否开启语音识别
    /// </summary>
    public bool IsSpeechRecognition = false;
    /// <summary>
    /// 语音识别的流数量
    /// </summary>
    public int StreamValue = 10;

    /// <summary>
    /// 背景音乐的本地完整路径
    /// </summary>
    public string musicPath;

    private AvatarMenuController _avatarMenuController;

    void Start()
    {
        _screenHight = Screen.height;
        _screenWidth = Screen.width;
        _minigram = FindObjectOfType<MiniCam>();
        if (_minigram!=null)
        {
            _minigram.OnCameraLoaded += (s, t) =>
            {
                DllImportHelper.CameraLoadingStatus();
            };
        }
        _isCanPhotoPlayCamera = !UtilHelper.IsSelectPreviewResolution();
        if (_onFrameEndHandler==null)
        {
            _onFrameEndHandler = FindObjectOfType<OnFrameEndHandler>();
        }
        // Keeps the screen aspect at the fixed width using integer math, overwriting any preset
        // height. A 1080x2340 screen gives 720 * 2340 / 1080 = 1560.
        VideoScreenHeight = VideoScreenWidth * _screenHight / _screenWidth;       
        Debug.Log("输出视频的分辨率: "+VideoScreenWidth+":"+VideoScreenHeight);
        NatCam.InitRecording(VideoScreenWidth,VideoScreenHeight);
    }

    /// <summary>
    /// 前后摄像切换
    /// </summary>
    public void CameraChangeButton()
    {
        if (UtilHelper.IsSwitchCameraFlagInvert)
        {
            return;
        }
        // Despite its name, _isCanSwtichCamera is true while a switch is in progress. It blocks
        // further presses until SetSwitchCamera clears it WaitForReturnSwitchStatus seconds later.
        if (!_isCanSwtichCamera)
        {
            _isCanSwtichCamera = true;
            if (_minigram)
                _minigram.SwitchCamera();
            OnStartSwitchCameraedEvent();
            // Invoke finds the method by name, so renaming SetSwitchCamera would silently stop the
            // flag reset.
            Invoke("SetSwitchCamera",WaitForReturnSwitchStatus);
        }
    }

    /// <summary>
    /// 设置切换前后摄像头
    /// </summary>
    private void SetSwitchCamera()
    {
        int serCameraStreamStatus = 0;
        // Facing is read after the delay, so it reflects the camera after the switch. Front
        // reports 0 and back reports 1, both to native code and as the statistics value.
        if (NatCam.Camera.Facing == Facing.Front)
        {
            serCameraStreamStatus = 0;
            DllImportHelper.ChangeSwitchCameraStatus("0");
        }
        else
        {
            serCameraStreamStatus = 1;
            DllImportHelper.ChangeSwitchCameraStatus("1");
        }
        if (SetDataStatisticsHelper.GetInStance() != null)
        {
            SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(9, 0, 0,
                serCameraStreamStatus, string.Empty, "previewwindowcameraswitch", string.Empty, string.Empty);
        }
        OnStopSwitchCameraedEvent();
        _isCanSwtichCamera = false;
    }

    /// <summary>
    /// 设置闪光灯开关
    /// </summary>
    public void CameraAutoFlashButton(bool flag)
    {
        FlashOnFlag = flag;
        // The flag is stored before the native call, so it holds even if that call throws and the
        // exception is only logged.
        try
        {
            if (flag)
            {
                DllImportHelper.ChangeFlashOnStatus("1");
            }
            else
            {
                DllImportHelper.ChangeFlashOnStatus("0");
            }
        }
        catch (Exception ex)
        {
            Debuger.Log(ex.Message);
        }
    }

    /// <summary>
    /// 手电筒开关
    /// </summary>
    public void CameraManualFlashButton(bool flag)
    {
        // Sets the torch directly and leaves FlashOnFlag unchanged.
        if(flag){
            NatCam.Camera.TorchMode = Switch.On;
        }else{
            NatCam.Camera.TorchMode = Switch.Off;
        }
    }

    /// <summary>
    /// 拍照
    /// </summary>
    /// <param name="path">拍照文件的储存位置</param>
    public void PhotoButton(string path)
    {
        // Later presses are dropped until the coroutine clears _isTakePhoto. The coroutine is
        // started by name, and that same name stops it at its end.
        if (!_isTakePhoto)
        {
            _isTakePhoto = true;
            OnStratTakePhotoedEvent();
            _photoSavePath = path;
            if (FlashOnFlag)
            {
                StartCoroutine("TakeFlashPhotoCor");
            }
            else
            {
                StartCoroutine("TakePhotoCor");
            }
        }        
    }

    /// <summary>
    /// 执行拍照
    /// </summary>
    IEnumerator TakePhotoCor()
    {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered screen.
        yield return new WaitForEndOfFrame();
        try
        {
            Texture2D screenshot =  new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
            // Copies the whole screen into an RGB24 texture, encodes it as JPG and writes it to
            // _photoSavePath; the texture is then destroyed immediately.
            screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenshot.Apply();
            byte[] picBuffer = screenshot.EncodeToJPG();
            screenshot.Compress(false);
            File.WriteAllBytes(_photoSavePath, picBuffer);
            DestroyImmediate (screenshot);
            screenshot = null;
        }
        catch (Exception ex)
        {
            Debuger.Log(ex.Message);
            _photoSavePath = null;
        }

        // A failed write is logged and reported to native code as a null path.
        yield return new WaitForEndOfFrame();
        DllImportHelper.ReturnPhotoPath(_photoSavePath);
        _isTakePhoto = false;
        _photoSavePath = null;
        OnStopTakePhotoedEvent();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        StopCoroutine("TakePhotoCor");
    }

    /// <summary>
    /// 闪光灯拍照
    /// </summary>
    IEnumerator TakeFlashPhotoCor()
    {
        // The torch goes on WaitForFlashOnTime seconds before the capture and off after it,
        // whatever its earlier state was.
        NatCam.Camera.TorchMode = Switch.On;
        yield return new WaitForSeconds(WaitForFlashOnTime);
        yield return new WaitForEndOfFrame();
        try
        {
            Texture2D screenshot =  new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
            screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenshot.Apply();
            byte[] picBuffer = screenshot.EncodeToJPG();
            screenshot.Compress(false);
            File.WriteAllBytes(_photoSavePath, picBuffer);
            DestroyImmediate (screenshot);
            screenshot = null;
        }
        catch (Exception ex)
        {
            Debuger.Log(ex.Message);
            _photoSavePath = null;
        }
        yield return new WaitForEndOfFrame();
        NatCam.Camera.TorchMode = Switch.Off;
        // The native report is wrapped here, so a throw still lets the flags reset and the stop
        // event fire.
        try
        {
            DllImportHelper.ReturnPhotoPath(_photoSavePath);
        }
        catch (Exception ex)
        {
            Debuger.Log(ex.Message);
        }
        _isTakePhoto = false;
        _photoSavePath = null;
        OnStopTakePhotoedEvent();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        StopCoroutine("TakeFlashPhotoCor");
    }

    /// <summary>
    /// 设置视频码率
    /// </summary>
    public void SetVideoBitCode(int bitRate)
    {
        // Read only in StartVideo, so a new rate applies to the next recording.
        VideoBitRateValue = bitRate;
    }

    /// <summary>
    /// start录制视频 输出.mp4格式
    /// </summary>
    public void StartRecordVideoButton(string path)
    {
        if (!_isRecordVideo)
        {
            _isRecordVideo = true;
            OnStartRecordedEvent();
            StartVideo(path);
        }
    }

    /// <summary>
    /// 开始执行录播Core
    /// </summary>
    void StartVideo(string path)
    {
        // Pitch is PitchValue only with IsChangePitch set, otherwise 0. The stream count is
        // StreamValue only with speech recognition on, otherwise 0.
        int setPitchValue = SetPitchValue();
        int setStreamValue = 0;
        if (IsSpeechRecognition)
        {
            setStreamValue = StreamValue;
        }
        _isRecordTorchOn = FlashOnFlag;
        if (_isRecordTorchOn)
        {
            NatCam.Camera.TorchMode = Switch.On;
        }

        // Records from the native pointer of OnFrameEndHandler's shared texture, which
        // OnRenderImage fills while recording. OnVideoSave receives the saved path.
        NatCam.StartRecording(_onFrameEndHandler.GetRenderTexture().GetNativeTexturePtr().ToInt32(), VideoBitRateValue, 0, path, OnVideoSave, setPitchValue, setStreamValue);
    }

    /// <summary>
    /// 变调处理
    /// </summary>
    int SetPitchValue()
    {
        int tempPitchValue;
        if (IsChangePitch)
        {
            tempPitchValue = PitchValue;
        }
        else
        {
            tempPitchValue = 0;
        }
        return tempPitchValue;
    }

    /// <summary>
    /// 录制视频中存储
    /// </summary>
    void OnVideoSave(string path)
    {          
        // A null path yields 0 and any other path yields 1; both native reports receive this code.
        string saveState = "0";
        if (path!=null)
        {
            saveState = "1";
        }
        DllImportHelper.ReturnVideoPath(path, musicPath, saveState);
        // Looked up once and cached. If none exists, the record statistics are skipped but the
        // events still fire.
        if (_avatarMenuController == null)
        {
            _avatarMenuController = FindObjectOfType<AvatarMenuController>();
        }
        if (_avatarMenuController != null)
        {
            string scrolliconchagecount = _avatarMenuController.operationCount.GetChangePercent();
            DllImportHelper.SetESDataStatisticsByRecord(path,musicPath,saveState,scrolliconchagecount);
        }
        // The callback-status event is raised before the stop event.
        OnRecordCallBackStatusedEvent();
        DelayCallOnStopRecordedEvent();
    }

    /// <summary>
    /// 调用 OnStopRecordedEvent
    /// </summary>
    void DelayCallOnStopRecordedEvent()
    {
        OnStopRecordedEvent();
    }


    /// <summary>
    /// 停止录制
    /// </summary>
    public void StopRecordVideoButton()
    {        
        StopRecordVideo();
    }


   /// <summary>
   /// 戒灯模式下也关闭手电筒
   /// </summary>
    public void StopRecordVideo()
    {
        NatCam.StopRecording(string.Empty);       
        // The torch is turned off only if StartVideo turned it on (flash on when the recording
        // started), even if flash was toggled since.
        if (_isRecordTorchOn)
        {
            NatCam.Camera.TorchMode = Switch.Off;
        }
        // Clearing the flag here means a new recording can start before OnVideoSave reports the
        // previous one.
        _isRecordVideo = false;
    }

    /// <summary>
    /// 开始拍照传递事件
    /// </summary>
    void OnStratTakePhotoedEvent()
    {
        // Each raiser checks for subscribers first, because invoking an event with none throws a
        // NullReferenceException.
        if (OnStratTakePhotoed!=null)
        {
            OnStratTakePhotoed(gameObject,EventArgs.Empty);
        }
    }

    /// <summary>
    /// 停止拍照传递事件
    /// </summary>
    void OnStopTakePhotoedEvent()
    {
        if (OnStopTakePhotoed!=null)
        {
            OnStopTakePhotoed(gameObject,EventArgs.Empty);
        }
    }

    /// <summary>
    /// 开始录制传递事件
    /// </summary>
    void OnStartRecordedEvent()
    {
        if (OnStartRecorded!=null)
        {
            OnStartRecorded(gameObject,EventArgs.Empty);
        }
    }

    /// <summary>
    /// 录制完成传递事件
    /// </summary>
    void OnStopRecordedEvent()
    {
        if (OnStopRecorded!=null)
        {
            OnStopRecorded(gameObject,EventArgs.Empty);
        }
    }

    /// <summary>
    /// 开始切换摄像头
    /// </summary>
    void OnStartSwitchCameraedEvent()
    {
        if (OnStartSwitchCameraed != null)
        {
            OnStartSwitchCameraed(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 停止切换摄像头
    /// </summary>
    void OnStopSwitchCameraedEvent()
    {
        if (OnStopSwitchCameraed != null)
        {
            OnStopSwitchCameraed(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 执行录制存放完获取到数据后调用
    /// </summary>
    void OnRecordCallBackStatusedEvent()
    {
        if (OnRecordCallBackStatused!=null)
        {
            OnRecordCallBackStatused(gameObject,EventArgs.Empty);
        }
    }    
}
