/*
 * Raises Open when both values rise above Maxlimit and Close when either falls below MinLimit. The
 * gap between the limits acts as hysteresis, so values hovering inside it change nothing.
 */
using UnityEngine;

public class BlinkEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus;
    private TriggerStatus _lastTriggerStatus;
    public float MinLimit = 0.1f;
    public float Maxlimit = 0.5f;

    public delegate void TriggerEventHandler(object sender, TriggerDoubleEventArgs e);
    public event TriggerEventHandler TriggerEvent;

    /// <summary>
    /// Worked through with the defaults: (0.6, 0.7) sets Start and fires Open if the last fired
    /// status was End. (0.3, 0.8) matches neither branch. (0.05, 0.9) sets End and fires Close.
    /// CurrentTriggerStatus is written on every match, but the event fires only when the status
    /// changes.
    /// </summary>
    public void InsertData(float value1, float value2)
    {
        if (value1 > Maxlimit && value2 > Maxlimit)
        {
            CurrentTriggerStatus = TriggerStatus.Start;
            if (_lastTriggerStatus == TriggerStatus.End)
            {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value1, value2, TriggerActions.Open);
            }
        }
        else if (value1 < MinLimit || value2 < MinLimit)
        {
            CurrentTriggerStatus = TriggerStatus.End;
            if (_lastTriggerStatus == TriggerStatus.Start)
            {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value1, value2, TriggerActions.Close);
            }
        }
    }
    protected virtual void AddEventListener(float arg1, float arg2, TriggerActions action)
    {
        if (TriggerEvent != null)
        {
            TriggerEvent(this, new TriggerDoubleEventArgs(arg1, arg2, action));
        }
    }
    /// <summary>
    /// Empty hook for subclasses, not called by InsertData.
    /// </summary>
    protected virtual void RemoveEventListener()
    {
    }
}
