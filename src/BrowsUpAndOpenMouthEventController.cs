/*
 * Three-value threshold detector that passes all three inputs to listeners through
 * TriggerThreeEventArgs. It requires every value above Maxlimit to start and any single value
 * below MinLimit to end.
 */
using UnityEngine;

public class BrowsUpAndOpenMouthEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus;
    private TriggerStatus _lastTriggerStatus;
    public float MinLimit = 0.1f;
    public float Maxlimit = 0.5f;

    public delegate void TriggerEventHandler(object sender, TriggerThreeEventArgs e);
    public event TriggerEventHandler TriggerEvent;

    public void InsertData(float value1, float value2, float value3)
    {
        // With the defaults, (0.6, 0.7, 0.8) starts. (0.6, 0.7, 0.3) matches neither branch and
        // keeps the current status. (0.6, 0.05, 0.9) ends.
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
            // Close fires only after a previous Open. An End reading while the last fired status
            // is not Start updates CurrentTriggerStatus silently.
            if (_lastTriggerStatus == TriggerStatus.Start)
            {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value1,value2,value3, TriggerActions.Close);
            }
        }
    }
    /// <summary>
    /// Passes the raw values alongside the action, so listeners can read how strongly the
    /// expression was made.
    /// </summary>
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
