/*
 * Sets the texture on a background renderer, either to a bundled default image or to a user-chosen
 * picture loaded from a temporary folder. A PlayerPrefs string under CustomBMGUIKeyName records
 * whether a custom picture is in use. Awake writes the default value "0" when the key is absent,
 * and a successful load writes "1". Selecting a picture stores the file name and preview Image and
 * starts the native album picker. The result call then loads that stored name and also shows it as
 * a sprite on the preview Image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ESSetBGPictureAction : MonoBehaviour
{
    /// <summary>
    /// Last texture applied from either source, reused to build the preview sprite.
    /// </summary>
    private Texture m_texture;
    /// <summary>
    /// Texture present in Awake, restored by UndoBMGResource.
    /// </summary>
    private Texture m_oriTexture;
    public Renderer BMGRender;
    /// <summary>
    /// Set by SelectAlubmAction or ReLoadImageBMGUIRes and consumed by UpdateBMGResourceByResult.
    /// </summary>
    private string _path;
    private Image _uploadImageBMG = null;
    public string CustomBMGUIKeyName = "CustomBMGUIStatus";
    public string CustomBMGUISwitch = "0";
    public string CustomBMGResPath = "Image/CustomBackground/a_bgpic_custom";
    private void Awake()
    {
        // Reads BMGRender before any fallback lookup, so the renderer must be assigned in the
        // inspector for Awake to succeed.
        m_oriTexture = BMGRender.material.mainTexture;
        if (!PlayerPrefs.HasKey(CustomBMGUIKeyName))
        {
            Debug.Log(CustomBMGUIKeyName + " Key不存在！");
            SetCustomBMGUIStatusAction(CustomBMGUISwitch);
        }
    }
    /// <summary>
    /// The picker call is made with the path. The album result later arrives through
    /// UpdateBMGResourceByResult, which reuses the stored fields.
    /// </summary>
    public void SelectAlubmAction(string path, Image uploadImageBMG = null)
    {
        _path = path;
        _uploadImageBMG = uploadImageBMG;
        DllImportHelper.SelectAlubmStatus(path);
        if (SetDataStatisticsHelper.GetInStance() != null)
        {
            SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(
                                              8,
                                              0,
                                              0,
                                              1,
                                              string.Empty,
                                              "custombmgselected",
                                              string.Empty,
                                              string.Empty);
        }
    }
    /// <summary>
    /// Restores the stored name and preview target without opening the picker, so a later
    /// UpdateBMGResourceByResult loads that name.
    /// </summary>
    public void ReLoadImageBMGUIRes(string path, Image uploadImageBMG)
    {
        _path = path;
        _uploadImageBMG = uploadImageBMG;
    }
    public void UpdateBMGResource(string path, Image uploadImageBMG = null)
    {
        if (BMGRender == null)
        {
            BMGRender = GetComponentInChildren<Renderer>();
        }
        if (BMGRender != null)
        {
            // "1" means a custom picture was loaded successfully before. Any other value,
            // including the empty string returned for a missing key, selects the bundled default.
            if (GetCustomBMGUIStatusAction() == "1")
            {
                StartCoroutine(LoadTextureCor(path, uploadImageBMG));
            }
            else
            {
                LoadDefaultTextureAction(CustomBMGResPath, uploadImageBMG);
            }
        }
    }
    public void UpdateBMGResourceByResult(string path, Image uploadImageBMG = null)
    {
        if (BMGRender == null)
        {
            BMGRender = GetComponentInChildren<Renderer>();
        }
        if (BMGRender != null)
        {
            // Loads the stored _path and _uploadImageBMG rather than this method's own arguments.
            StartCoroutine(LoadTextureCor(_path, _uploadImageBMG));
        }
        // Records the statistics entry even when no renderer was found and no load was started.
        if (SetDataStatisticsHelper.GetInStance() != null)
        {
            SetDataStatisticsHelper.GetInStance().SetESDataStatisticsData(
                                              8,
                                              0,
                                              0,
                                              1,
                                              string.Empty,
                                              "custombmgsuccssed",
                                              string.Empty,
                                              string.Empty);
        }
    }
    public void UndoBMGResource()
    {
        // Affects only the renderer. The saved flag stays as it is, so UpdateBMGResource can still
        // reload the custom picture.
        BMGRender.material.mainTexture = m_oriTexture;
    }
    private void LoadDefaultTextureAction(string path, Image uploadImageBMG = null)
    {
        // The path is relative to a Resources folder and has no file extension.
        m_texture = Resources.Load(path) as Texture;

        if (BMGRender != null)
        {
            BMGRender.material.mainTexture = m_texture;
        }

        if (uploadImageBMG != null)
        {
            // The loaded asset must be a Texture2D. Otherwise the cast gives null and reading
            // width throws.
            Texture2D textureBMG = m_texture as Texture2D;
            var framBGRect = new Rect(0, 0, textureBMG.width, textureBMG.height);
            // The rect covers the whole texture, and a pivot of (0, 0) puts the sprite's origin at
            // its bottom-left corner.
            Sprite thumbPhotoBGSpriteNew = Sprite.Create(textureBMG, framBGRect, new Vector2(0, 0));
            uploadImageBMG.sprite = thumbPhotoBGSpriteNew;
        }
    }

    IEnumerator LoadTextureCor(string name, Image uploadImageBMG = null)
    {
        string path = ("file://" + Application.persistentDataPath + "/BluShow/Temp/" + name);
        Debug.Log("Temp  path" + path);
        using (WWW www = new WWW(path))
        {
            // Yielding the WWW suspends the coroutine until the request finishes. On failure only
            // an error is logged, and the current texture and flag stay unchanged.
            yield return www;
            if (www.error != null)
            {
                Debuger.LogError("加载图片错误！");
            }
            else if (www.isDone)
            {
                BMGRender.material.mainTexture = www.texture;

                // The texture read just above, not a second copy of it.
                m_texture = BMGRender.material.mainTexture;
                if (BMGRender != null)
                {
                    BMGRender.material.mainTexture = m_texture;
                }

                // Stored only after a successful load, so later UpdateBMGResource calls reload the
                // custom picture instead of the default.
                SetCustomBMGUIStatusAction("1");
                if (uploadImageBMG != null)
                {
                    Texture2D texture2D = m_texture as Texture2D;
                    var framRect = new Rect(0, 0, texture2D.width, texture2D.height);
                    Sprite thumbPhotoSpriteNew = Sprite.Create(texture2D, framRect, new Vector2(0, 0));
                    uploadImageBMG.sprite = thumbPhotoSpriteNew;
                }
            }
        }
    }

    private void SetCustomBMGUIStatusAction(string customBMGUISwitch)
    {
        PlayerPrefs.SetString(CustomBMGUIKeyName, customBMGUISwitch);
    }
    private string GetCustomBMGUIStatusAction()
    {
        return PlayerPrefs.GetString(CustomBMGUIKeyName);
    }
}
