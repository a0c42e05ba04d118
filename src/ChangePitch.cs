/*
 * While any instance is active, pushes its pitchValue to the scene's CameraController and sets
 * IsChangePitch; when none are left, restores pitch 9 and clears the flag.
 */
using UnityEngine;

public class ChangePitch : MonoBehaviour {

    public int pitchValue = 4;
	// Use this for initialization
	void Start () {
        FindObjectOfType<CameraController>().PitchValue = pitchValue;
        FindObjectOfType<CameraController>().IsChangePitch = true;
    }

    void OnEnable() {
        FindObjectOfType<CameraController>().PitchValue = pitchValue;
        FindObjectOfType<CameraController>().IsChangePitch = true;
    }

    void OnDestroy() {
        var changepitchs = FindObjectsOfType<ChangePitch>();
        if (changepitchs.Length < 1)
        {
            FindObjectOfType<CameraController>().PitchValue = 9;
            FindObjectOfType<CameraController>().IsChangePitch = false;
        }
    }

    void OnDisable() {
        var changepitchs = FindObjectsOfType<ChangePitch>();
        // The threshold here is 2, against 1 in OnDestroy, which lets the component being disabled
        // still appear in the count.
        if (changepitchs.Length < 2)
        {
            FindObjectOfType<CameraController>().PitchValue = 9;
            FindObjectOfType<CameraController>().IsChangePitch = false;
        }
    }

}
