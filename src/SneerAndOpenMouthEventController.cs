/*
 * Raises Open when both samples exceed Maxlimit and Close when either falls below MinLimit, but
 * only on a change from the state of the last transition. Since the stored state starts at Start,
 * a Close always comes first.
 */
using UnityEngine;

public class SneerAndOpenMouthEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus = TriggerStatus.Start;
    private TriggerStatus _lastTriggerStatus = TriggerStatus.Start;
    public float MinLimit = 0.1f;
    public float Maxlimit = 0.5f;
    public delegate void TriggerEventHandler(object sender, TriggerDoubleEventArgs e);
    public event TriggerEventHandler TriggerEvent;
    public void InsertData(float value1, float value2)
    {
        // For example, 0.6 and 0.3 satisfies neither test, so one high sample alone cannot open.
        // 0.6 and 0.05 counts as Close.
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
    protected virtual void RemoveEventListener()
    {

    }

}
