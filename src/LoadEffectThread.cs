/*
 * Runs the base ThreadHelper work, then raises OnStartThreaded with itself as sender; subscribers
 * run on whichever thread executes ThreadFunction.
 */
using UnityEngine;
using UnityEngine.Internal;
using System;
public class LoadEffectThread : ThreadHelper {

    protected override void ThreadFunction(){
        base.ThreadFunction();
        OnStratThreadedEvent();
    }
    public event EventHandler OnStartThreaded;
    private void OnStratThreadedEvent()
    {
        if (OnStartThreaded != null)
            OnStartThreaded(this, EventArgs.Empty);
    }
}
