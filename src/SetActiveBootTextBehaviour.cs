using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the boot hint text only while no check is busy and nothing is recording.
/// </summary>
public class SetActiveBootTextBehaviour : MonoBehaviour
{
    public Text BootText;

    public bool IsBusyShowTextFlag;

    public bool IsRecording;

    void Start()
    {
        if (BootText == null)
        {
            BootText = GetComponent<Text>();
        }
    }

    void Update()
    {
        BootText.enabled = !IsBusyShowTextFlag && !IsRecording;
    }
}
