/*
 * Holds the effect, shadow and pitch settings, saves them as JSON in a file under
 * persistentDataPath, and applies each one to the scene. Start checks for the file. On the first
 * run it writes the inspector defaults, with the shadow taken from ShadowSwitchFirst; otherwise a
 * coroutine reads the file and applies the stored values without rewriting it. Each setter can
 * write the whole SettingInfo back to disk, then applies its value: Bloom, the shadow event that
 * shadow objects listen to, or camera pitch. It then reports the value to DllImportHelper and the
 * statistics helper.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Serialized with JsonUtility, so these field names are the keys in files already saved; renaming
/// one loses that stored value.
/// </summary>
[System.Serializable]
public class SettingInfo {
    public string EffectSwitch;
    public string ShadowSwitch;
    public string ChangPitchValue;
}

public class ESSettingInfoAction : MonoBehaviour {

    private string _txtSavePath = string.Empty;
    private SettingInfo _settingInfo;
    private string _settingInfoTex;

    public string SettingInfoPathName;
    //是否开启特效
    public string EffectSwitch = "0";
    //是否开启人物阴影
    public string ShadowSwitchFirst = "0";
    /// <summary>
    /// Holds the value currently applied and read by listeners, while ShadowSwitchFirst is used
    /// only as the first-run default.
    /// </summary>
    public string ShadowSwitch = "0";
    public string ChangPitchValue = "0";
    public UnityStandardAssets.ImageEffects.Bloom Bloom;
    public CameraController CameraController;

    public delegate void OnShadowSwitchHandler(string isShadowSwitch);
    public event OnShadowSwitchHandler OnShadowSwitchEvent;


    // Use this for initialization
    void Start()
    {
        _txtSavePath = GetTxtPath();
        if (!File.Exists(_txtSavePath))
        {
            //第一次
            Debug.Log("第一次保存数据.....");
            // The object must exist before the setters run with the write flag, since they store
            // into it. Each call rewrites the whole file, so it holds all three values after the
            // third call.
            _settingInfo = new SettingInfo();
            SetEffectSwitchAction(EffectSwitch, true);
            SetShadowSwitchAction(ShadowSwitchFirst, true);
            SetChangPitchValueAction(ChangPitchValue,true);
        }
        else
        {
            StartCoroutine("LoadSettingInfoCor");
        }
    }

    IEnumerator LoadSettingInfoCor()
    {
        string path = "file://" + _txtSavePath;
        WWW www = new WWW(path);
        yield return www;
        // On a read error nothing is applied and the public fields keep their inspector values.
        if (www.error != null)
        {
            _settingInfo = new SettingInfo();
        }
        else
        {
            // A parse failure, or a non-numeric value rejected by Convert.ToInt32 in a setter,
            // lands here. Settings applied before the failure stay in effect.
            try
            {
                _settingInfo = JsonUtility.FromJson<SettingInfo>(www.text);
                SetEffectSwitchAction(_settingInfo.EffectSwitch);
                SetShadowSwitchAction(_settingInfo.ShadowSwitch);
                SetChangPitchValueAction(_settingInfo.ChangPitchValue);
            }
            catch (System.Exception)
            {
                _settingInfo = new SettingInfo();
            }
        }
    }

    //设置效果开关
    public void SetEffectSwitchAction(string effectSwitch, bool isWirte = false)
    {
        // Writing needs _settingInfo, which is set only in Start's first-run branch or when the
        // load coroutine finishes.
        if (isWirte)
        {
            _settingInfo.EffectSwitch = effectSwitch;
            WriteSettingInfoTxtAction();
        }
         

        if (Bloom != null) {
            Bloom.enabled = effectSwitch == "1" ? true : false;
        }

        DllImportHelper.GetSettingInfoStatus("0", effectSwitch);
        // Convert.ToInt32 gives 0 for null and throws for an empty or non-numeric string.
        SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(10, 0, 0, System.Convert.ToInt32(effectSwitch), string.Empty, "settinginfo_effect", string.Empty, string.Empty);

    }

    //设置阴影开关
    public void SetShadowSwitchAction(string shadowSwitch, bool isWirte = false) {
        if (isWirte) {
            _settingInfo.ShadowSwitch = shadowSwitch;
            WriteSettingInfoTxtAction();
        }

        ShadowSwitch = shadowSwitch;
        if (OnShadowSwitchEvent != null) {
            OnShadowSwitchEvent(shadowSwitch);
        }

        DllImportHelper.GetSettingInfoStatus("1", ShadowSwitch);
        SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(10, 0, 0, System.Convert.ToInt32(shadowSwitch), string.Empty, "settinginfo_shadow", string.Empty, string.Empty);
    }
    //设置镜头倾斜值
    public void SetChangPitchValueAction(string pitchValue, bool isWirte = false) {
        if (isWirte) {
            _settingInfo.ChangPitchValue = pitchValue;
            WriteSettingInfoTxtAction();
        }
        // An empty value is still saved when writing, but it is neither applied nor reported.
        if (pitchValue == string.Empty) {
            return;
        }

        if (this.CameraController == null) {
            this.CameraController = FindObjectOfType<CameraController>();
        }
        if (this.CameraController != null) {
            // "0" turns pitch change off; any other value turns it on with that integer, so "15"
            // sets PitchValue to 15.
            if (pitchValue == "0") {
                this.CameraController.IsChangePitch = false;
            } else {
                this.CameraController.IsChangePitch = true;
                this.CameraController.PitchValue = System.Convert.ToInt32(pitchValue);
            }
        }

        DllImportHelper.GetSettingInfoStatus("2", pitchValue);
        SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(10, 0, 0, System.Convert.ToInt32(pitchValue), string.Empty, "settinginfo_changpitch", string.Empty, string.Empty);
    }


    private string GetTxtPath()
    {
        // The path is also kept in _txtSavePath, which WriteSettingInfoTxtAction uses.
        _txtSavePath = Application.persistentDataPath + "/" + SettingInfoPathName;
        return _txtSavePath;
    }
  
    private void WriteSettingInfoTxtAction()
    {
       // Replaces the whole file each time with every field of _settingInfo.
       File.WriteAllText(_txtSavePath, JsonUtility.ToJson(_settingInfo));
    }

}
