/*
 * Edge detector for two values, with a looser start rule than the both-values variant. Either
 * value above Maxlimit starts it, and either value below MinLimit ends it. An event fires only on
 * a change of status.
 */
using UnityEngine;

public class BrowsDownEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus;
    private TriggerStatus _lastTriggerStatus;
    public float MinLimit = 0.1f;
    public float Maxlimit = 0.5f;
    public delegate void TriggerEventHandler(object sender, TriggerDoubleEventArgs e);
    public event TriggerEventHandler TriggerEvent;

    public void InsertData(float value1, float value2)
    {
        // The start test runs first, so (0.6, 0.05) counts as Start even though the second value
        // is below MinLimit. Values such as (0.3, 0.2), lying between the limits, leave the status
        // untouched.
        if (value1 > Maxlimit || value2 > Maxlimit)
        {
            CurrentTriggerStatus = TriggerStatus.Start;
            if (_lastTriggerStatus == TriggerStatus.End)
            {
                // _lastTriggerStatus changes only here and in the End branch, so repeated Start
                // frames never raise Open a second time.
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
    protected virtual void RemoveEventListener()
    {
    }
}
