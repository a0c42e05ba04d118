/*
 * Raises Open when both samples of either pair exceed Maxlimit, and Close when both samples of
 * either pair fall below MinLimit. Events fire only on a change from the state of the last
 * transition. That state starts at Start, so the first event is a Close.
 */
using UnityEngine;

public class MouthDimpleAllEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus = TriggerStatus.Start;
    private TriggerStatus _lastTriggerStatus = TriggerStatus.Start;
    public float MinLimit = 0.1f;
    public float Maxlimit = 0.5f;
    public delegate void TriggerEventHandler(object sender, TriggerMutilEventArgs e);
    public event TriggerEventHandler TriggerEvent;
    public void InsertData(float value1, float value2, float value3, float value4)
    {
        // Open is tested first, so 0.6, 0.6, 0.05, 0.05 meets both tests and raises Open. 0.6,
        // 0.2, 0.05, 0.3 meets neither test and leaves the state as it is.
        if ((value1 > Maxlimit && value2 > Maxlimit) || (value3 > Maxlimit && value4 > Maxlimit))
        {
            CurrentTriggerStatus = TriggerStatus.Start;

            if (_lastTriggerStatus == TriggerStatus.End) {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value1, value2, value3, value4, TriggerActions.Open);
            }
        }
        else if ((value1 < MinLimit && value2 < MinLimit) || (value3 < MinLimit && value4 < MinLimit))
        {
            CurrentTriggerStatus = TriggerStatus.End;
            if (_lastTriggerStatus == TriggerStatus.Start)
            {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value1, value2, value3, value4, TriggerActions.Close);
            }
        }
    }
    protected virtual void AddEventListener(float arg1, float arg2, float arg3, float arg4, TriggerActions action)
    {
        if (TriggerEvent != null)
        {
            TriggerEvent(this, new TriggerMutilEventArgs(arg1, arg2, arg3, arg4, action));
        }
    }
    protected virtual void RemoveEventListener()
    {
        
    }
}
