/*
 * Chooses the base URLs for model and UI resources and publishes them in static fields that other
 * code can read. With IsUpdateLoadServer set, the server paths are used. Otherwise the local paths
 * are used, or streaming-assets defaults if those are empty. Native code can pass a server root,
 * which is split into model/ and ui/ folders, and both paths are then recomputed.
 */
using UnityEngine;

public class ESSetResourcePathBehaviour : MonoBehaviour
{
    //云端使用
    public bool IsUpdateLoadServer = false;
    public string ServerResModelPath = string.Empty;
    public string LocalResModelPath = string.Empty;
    public string ServerResUIPath = string.Empty;
    public string LocalResUIPath = string.Empty;
    /// <summary>
    /// These are static, so with several instances, whichever ran last decides the value.
    /// </summary>
    public static  string CommonResPath = string.Empty;
    public static string CommonResUIPath = string.Empty;

    void Awake()
    {
        SetCommonResUIPathAction(IsUpdateLoadServer);
        SetCommonResModelPathAction(IsUpdateLoadServer);
    }

    public void SetCommonPathByNative(string path)
    {
        // Plain concatenation: "root/" becomes "root/model/", so the root must end with a
        // separator.
        ServerResModelPath = path + "model/";
        ServerResUIPath = path + "ui/";
        SetCommonResUIPathAction(IsUpdateLoadServer);
        SetCommonResModelPathAction(IsUpdateLoadServer);
    }

    void SetCommonResModelPathAction(bool isUpdateLoadServer)
    {
        if (isUpdateLoadServer)
        {
            CommonResPath = ServerResModelPath;
            Debug.Log("CommonResPath:" + CommonResPath);
        }
        else
        {
            if (LocalResModelPath == string.Empty)
            {
                CommonResPath = "file://" + Application.streamingAssetsPath + "/Android/";
                Debug.Log("CommonResPath:" + CommonResPath);
            }
            else
            {
                CommonResPath = LocalResModelPath;
            }
        }
    }

    void SetCommonResUIPathAction(bool isUpdateLoadServer)
    {
        if (isUpdateLoadServer)
        {
            CommonResUIPath = ServerResUIPath;
            Debug.Log("CommonResUIPath:" + CommonResUIPath);
        }
        else
        {
            if (LocalResUIPath == string.Empty)
            {
                CommonResUIPath = "file://" + Application.streamingAssetsPath + "/ExpressShow/";
                Debug.Log("CommonResUIPath:" + CommonResUIPath);
            }
            else
            {
                CommonResUIPath = LocalResUIPath;
            }
        }
    }
}
