/*
 * Tracks one sample with hysteresis: a value above Maxlimit sets Start, a value below MinLimit
 * sets End, and values from MinLimit to Maxlimit inclusive leave the state alone. TriggerEvent
 * fires Open or Close only on a change. Since the state starts at Start, the first event is a
 * Close.
 */
using UnityEngine;

public class MouthsEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus = TriggerStatus.Start;
    private TriggerStatus _lastTriggerStatus = TriggerStatus.Start;
    public float MinLimit=0.1f;
    public float Maxlimit=0.5f;
    public delegate void TriggerEventHandler(object sender, TriggerEventArgs e);
    public event TriggerEventHandler TriggerEvent;
    public void InsertData(float value)
    {
        // With defaults, 0.05 raises Close and 0.4 does nothing. 0.5 also does nothing because the
        // test is strict, and 0.51 raises Open.
        if (value > Maxlimit)
        {
            CurrentTriggerStatus = TriggerStatus.Start;

            if (_lastTriggerStatus == TriggerStatus.End) {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value, TriggerActions.Open);
            }
        }
        else if(value<MinLimit)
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
