using UnityEngine;
using FaceunityUnity;

/// <summary>
/// Sets how many faces FaceunityWorker tracks on each enable; the worker instance must already
/// exist when OnEnable runs.
/// </summary>
public class SetMaxFacePeopleCountBehaviour : MonoBehaviour {
    public int TotalTrackPeople = 1;
	void OnEnable () {
        FaceunityWorker.instance.TotalTrackPeople = TotalTrackPeople;
    }
    private void OnDisable()
    {
        // Disabling puts tracking back to one face.
        FaceunityWorker.instance.TotalTrackPeople = 1;
    }
}
