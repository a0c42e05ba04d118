/*
 * Converts one sample into Open above Maxlimit and Close below MinLimit, raising TriggerEvent only
 * when the state differs from that of the last transition; samples in between are ignored. The
 * stored state starts at Start, so the first event raised is a Close.
 */
using UnityEngine;

public class SneerEventController : MonoBehaviour {
    public TriggerStatus CurrentTriggerStatus = TriggerStatus.Start;
    TriggerStatus _lastTriggerStatus= TriggerStatus.Start;
    public float MinLimit = 0.1f;
    public float Maxlimit = 0.5f;
    public delegate void TriggerEventHandler(object sender, TriggerEventArgs e);
    public event TriggerEventHandler TriggerEvent;
    public void InsertData(float value)
    {
        // For example, the run 0.02, 0.3, 0.7 raises Close on 0.02 and Open on 0.7, while 0.3
        // changes nothing.
        if (value > Maxlimit)
        {
            CurrentTriggerStatus = TriggerStatus.Start;
            if (_lastTriggerStatus == TriggerStatus.End) {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value, TriggerActions.Open);
            }
        }
        else if (value < MinLimit)
        {
            CurrentTriggerStatus = TriggerStatus.End;
            if (_lastTriggerStatus == TriggerStatus.Start)
            {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value, TriggerActions.Close);
            }
        }
    }
    protected virtual void AddEventListener(float value, TriggerActions action)
    {
        if (TriggerEvent != null)
        {
            TriggerEvent(this, new TriggerEventArgs(value, action));
        }
    }
    protected virtual void RemoveEventListener()
    {
        
    }
}
