/*
 * Keeps an on/off flag that IsEnableSXSS3 flips and passes to EnableSXSS3.
 */
using UnityEngine;

public class ShowFairBehaviour : MonoBehaviour {

	public bool IsOn = true;
	// Use this for initialization
	void Start () {
	
	}

	public void IsEnableSXSS3()
	{
		IsOn = IsOn ^ true;
		EnableSXSS3(IsOn);
	}

	private void EnableSXSS3(bool flag)
	{
	}
}
