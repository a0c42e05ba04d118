/*
 * When enabled, calls fu_SetRuningMode(1) and sets UtilHelper.IsCanFUSetRuningModeFlag; when
 * disabled, calls fu_SetRuningMode(2).
 */
using UnityEngine;
using FaceunityUnity;
public class SetRuningModeBehaviour : MonoBehaviour {
    public float DelayTime = 1;
    void OnEnable () {
        DelaySet();
	}

    void DelaySet()
    {
        FaceunityWorker.fu_SetRuningMode(1);
        UtilHelper.IsCanFUSetRuningModeFlag = true;

    }
    private void OnDisable()
    {
        FaceunityWorker.fu_SetRuningMode(2);
    }
}
