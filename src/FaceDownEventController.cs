/*
 * Turns a stream of single float samples into Open and Close events using two thresholds. The
 * comparisons are inverted when iSSpecialAction is set. CurrentTriggerStatus records the zone of
 * the latest decisive sample, while _lastTriggerStatus changes only on a transition, so each
 * crossing fires one event. Because _lastTriggerStatus starts at Start, the first event raised in
 * either mode is a Close.
 */
using UnityEngine;

public class FaceDownEventController : MonoBehaviour
{
    public bool iSSpecialAction = false;

    public TriggerStatus CurrentTriggerStatus = TriggerStatus.Start;
    protected TriggerStatus _lastTriggerStatus = TriggerStatus.Start;
    public float MinLimit_0 = 0.2f;
    public float Maxlimit_0=0.05f;
    public delegate void TriggerEventHandler(object sender, TriggerEventArgs e);
    public event TriggerEventHandler TriggerEvent;
    /// <summary>
    /// In normal mode with the default limits, 0.3 stays Start with no event and 0.01 raises Close.
    /// Then 0.1 lies between 0.05 and 0.2 and changes nothing, and a later 0.3 raises Open.
    /// </summary>
    public virtual void InsertData(float value) {

        if (!iSSpecialAction)
        {
            if (value > MinLimit_0)
            {
                CurrentTriggerStatus = TriggerStatus.Start;

                if (_lastTriggerStatus == TriggerStatus.End) {
                    _lastTriggerStatus = CurrentTriggerStatus;
                    AddEventListener(value, TriggerActions.Open);
                }
            }
            else if (value < Maxlimit_0)
            {
                CurrentTriggerStatus = TriggerStatus.End;
                if (_lastTriggerStatus == TriggerStatus.Start)
                {
                    _lastTriggerStatus = CurrentTriggerStatus;
                    AddEventListener(value, TriggerActions.Close);
                }
            }
        }
        else
        {
            // In this mode with the default limits, every sample below 0.2 takes the Open branch
            // and every other sample exceeds 0.05, so there is no band in which a sample is
            // ignored.
            if (value < MinLimit_0)
            {
                CurrentTriggerStatus = TriggerStatus.Start;

                if (_lastTriggerStatus == TriggerStatus.End)
                {
                    _lastTriggerStatus = CurrentTriggerStatus;
                    AddEventListener(value, TriggerActions.Open);
                }
            }
            else if (value > Maxlimit_0)
            {
                CurrentTriggerStatus = TriggerStatus.End;
                if (_lastTriggerStatus == TriggerStatus.Start)
                {
                    _lastTriggerStatus = CurrentTriggerStatus;
                    AddEventListener(value, TriggerActions.Close);
                }
            }
        }
    }
    /// <summary>
    /// Raises TriggerEvent with the sample and the action, but only when at least one handler is
    /// subscribed.
    /// </summary>
    protected virtual void AddEventListener(float arg1, TriggerActions action)
    {
        if (TriggerEvent != null)
        {
            TriggerEvent(this, new TriggerEventArgs(arg1, action));
        }
    }
    protected virtual void RemoveEventListener()
    {
        
    }
}
