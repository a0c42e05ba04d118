/*
 * Shows Obj_01 when one face is tracked and both objects when two are, and hides both for any
 * other count. Start applies this once, then a coroutine repeats it while the component stays
 * enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FaceunityUnity;
public class SetActiveFaceUnityObjBehaviour : MonoBehaviour {
    public GameObject Obj_01;
    public GameObject Obj_02;
    private int trackCount;
    void Start()
    {
        SetActiveAction();
        StartCoroutine("SetActiveObjCor");
    }

    IEnumerator SetActiveObjCor()
    {
        while (enabled)
        {
            // Yielding a plain number waits one frame, so the check runs every frame. Once enabled
            // turns false the loop exits and does not restart, since Start runs only once.
            yield return 5;
            SetActiveAction();
        }
    }
    private void SetActiveAction()
    {
        trackCount = FaceunityWorker.fu_IsTracking();
        if (trackCount == 1) {
            // The activeSelf checks skip SetActive when the object is already in the wanted state.
            if (!Obj_01.activeSelf) {
                SetActiveObj(Obj_01, true);
            }
            if (Obj_02.activeSelf) {
                SetActiveObj(Obj_02, false);
            }
        } else if (trackCount == 2) {
            if (!Obj_01.activeSelf) {
                SetActiveObj(Obj_01, true);
            }
            if (!Obj_02.activeSelf) {
                SetActiveObj(Obj_02, true);
            }
        } else {
            if (Obj_01.activeSelf) {
                SetActiveObj(Obj_01, false);
            }
            if (Obj_02.activeSelf) {
                SetActiveObj(Obj_02, false);
            }
        }
    }
    private void SetActiveObj(GameObject obj,bool isActive)
    {
        if (obj)
        {
            obj.SetActive(isActive);
        }
    }
}
