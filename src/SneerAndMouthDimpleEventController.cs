/*
 * Raises Open only when all three samples exceed Maxlimit, and Close as soon as any one drops
 * below MinLimit. TriggerEvent fires once per change of state. The stored state starts at Start,
 * so the first event raised is a Close.
 */
using UnityEngine;

public class SneerAndMouthDimpleEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus = TriggerStatus.Start;
    private TriggerStatus _lastTriggerStatus = TriggerStatus.Start;
    public float MinLimit = 0.1f;
    public float Maxlimit = 0.5f;
    public delegate void TriggerEventHandler(object sender, TriggerThreeEventArgs e);
    public event TriggerEventHandler TriggerEvent;
    public void InsertData(float value1, float value2, float value3)
    {
        // With defaults, 0.6, 0.6, 0.3 meets neither test and holds the state. 0.6, 0.6, 0.05
        // raises Close if the last transition was to Start.
        if (value1 > Maxlimit && value2 > Maxlimit && value3 > Maxlimit)
        {
            CurrentTriggerStatus = TriggerStatus.Start;
            if (_lastTriggerStatus == TriggerStatus.End)
            {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value1, value2, value3, TriggerActions.Open);
            }
        }
        else if (value1 < MinLimit || value2 < MinLimit || value3 < MinLimit)
        {
            CurrentTriggerStatus = TriggerStatus.End;
            if (_lastTriggerStatus == TriggerStatus.Start)
            {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value1, value2, value3, TriggerActions.Close);
            }
        }
    }
    protected virtual void AddEventListener(float arg1, float arg2, float arg3, TriggerActions action)
    {
        if (TriggerEvent != null)
        {
            TriggerEvent(this, new TriggerThreeEventArgs(arg1, arg2, arg3, action));
        }
    }
    protected virtual void RemoveEventListener()
    {

    }
}
