/*
 * Converts one sample into Open when it rises above Maxlimit and Close when it falls below
 * MinLimit, raising TriggerEvent only when the state differs from that of the last transition.
 * Samples between the limits change nothing, so a value wavering near one limit does not fire
 * repeatedly.
 */
using UnityEngine;

public class LipsPuckerEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus = TriggerStatus.Start;
    private TriggerStatus _lastTriggerStatus = TriggerStatus.Start;
    public float MinLimit = 0.1f;
    public float Maxlimit=0.5f;
    public delegate void TriggerEventHandler(object sender, TriggerEventArgs e);
    public event TriggerEventHandler TriggerEvent;
    public void InsertData(float value)
    {
        // With defaults, the run 0.6, 0.3, 0.05 raises a single Close on the last sample, since
        // the state began at Start.
        if (value > Maxlimit)
        {
            CurrentTriggerStatus = TriggerStatus.Start;

            if (_lastTriggerStatus == TriggerStatus.End) {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value, TriggerActions.Open);
            }
        }
        else if(value < MinLimit)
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
