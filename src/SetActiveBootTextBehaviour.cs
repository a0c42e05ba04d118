using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the boot hint text on this object only while no check is busy and nothing is recording.
/// </summary>
public class SetActiveBootTextBehaviour : MonoBehaviour
{
    private Text _bootText;

    public bool IsBusyShowTextFlag;

    public bool IsRecording;

    void Start()
    {
        _bootText = GetComponent<Text>();
    }

    void Update()
    {
        _bootText.enabled = !IsBusyShowTextFlag && !IsRecording;
    }
}
