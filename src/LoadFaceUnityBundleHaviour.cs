/*
 * On each enable, looks up a MiniCam in the scene if none is cached yet and keeps it in min;
 * OnDestroy checks min but takes no action.
 */
using UnityEngine;
using NatCamU;
using NatCamU.Examples;
using System.Runtime.InteropServices;
using System;

public class LoadFaceUnityBundleHaviour : MonoBehaviour {
    public string BundleName = "TasteTheDog.bundle";
    private int[] item_lst;
    private GCHandle item_handle;
    private IntPtr p_item_lst;
    private int item_cnt = 1;
    private MiniCam min;

    void OnEnable() {
        if (min == null) {
            min = FindObjectOfType<MiniCam>();
        }
    }

    private void OnDestroy()
    {
        if (min != null)
        {

        }
    }
}
