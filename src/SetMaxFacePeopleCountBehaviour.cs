using UnityEngine;
using FaceunityUnity;

/// <summary>
/// Sets how many faces FaceunityWorker tracks; the worker instance must already exist when Awake
/// runs.
/// </summary>
public class SetMaxFacePeopleCountBehaviour : MonoBehaviour {
    public int TotalTrackPeople = 1;
	void Awake () {
        FaceunityWorker.instance.TotalTrackPeople = TotalTrackPeople;
    }
    private void OnDisable()
    {
        // Disabling puts tracking back to one face.
        FaceunityWorker.instance.TotalTrackPeople = 1;
    }
}
