/*
 * Shows or clears a message in a UI Text, taking the Text on this object when none is assigned;
 * both methods do nothing if no Text is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowVoiceMessage : MonoBehaviour
{
    public Text _txt;
	// Use this for initialization
	void Start () {
	    if (_txt == null)
	    {
            _txt=GetComponent<Text>();
	    }
	}
	
    public void ShowVoiceMessageInfo(string message)
    {
        if (_txt!=null)
        {
            _txt.text = message;
        }
    }

    public void ClearVoiceMessageInfo()
    {
        if (_txt!=null)
        {
            _txt.text=string.Empty;
        }
    }
}
