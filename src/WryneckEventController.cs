/*
 * Raises Open when the sample lies strictly between Maxlimit_0 and Maxlimit_1, or between
 * Maxlimit_2 and MinLimit_1. Raises Close when it is below MinLimit_0 or above MinLimit_1. Only
 * changes from the state of the last transition fire, and that state starts at Start.
 */
using UnityEngine;

public class WryneckEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus = TriggerStatus.Start;
    TriggerStatus _lastTriggerStatus = TriggerStatus.Start;
    public float MinLimit_0 = 10;
    public float MinLimit_1 = 350;
    public float Maxlimit_0=20;
    public float Maxlimit_1 = 90;
    public float Maxlimit_2 = 180;
    public delegate void TriggerEventHandler(object sender, TriggerEventArgs e);
    public event TriggerEventHandler TriggerEvent;
    public void InsertData(float value)
    {
        // With defaults, 45 and 200 open and 5 and 355 close. 15 and 120 fall in no range and
        // leave the state unchanged.
        if ((value > Maxlimit_0 && value < Maxlimit_1)||(value<MinLimit_1&&value> Maxlimit_2))
        {
            CurrentTriggerStatus = TriggerStatus.Start;
            if (_lastTriggerStatus == TriggerStatus.End) {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value, TriggerActions.Open);
            }
        }
        else if (value<MinLimit_0||value>MinLimit_1)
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
