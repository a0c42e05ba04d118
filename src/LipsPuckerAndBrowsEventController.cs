/*
 * Watches two pairs of samples and raises Open when each pair has a value above Maxlimit, and
 * Close when each pair has a value below MinLimit. Events fire only when the state flips from that
 * of the last transition. Since that state starts at Start, the first event is a Close.
 */
using UnityEngine;

public class LipsPuckerAndBrowsEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus = TriggerStatus.Start;
    private TriggerStatus _lastTriggerStatus = TriggerStatus.Start;
    public float MinLimit = 0.1f;
    public float Maxlimit = 0.5f;
    public delegate void TriggerEventHandler(object sender, TriggerMutilEventArgs e);
    public event TriggerEventHandler TriggerEvent;
    public void InsertData(float value1, float value2,float value3,float value4)
    {
        // With defaults, 0.6, 0.2, 0.05, 0.3 satisfies neither test, because only the first pair
        // is high and only the second pair is low, so nothing changes.
        if ((value1 > Maxlimit || value2 > Maxlimit)&&(value3 > Maxlimit || value4 > Maxlimit))
        {
            CurrentTriggerStatus = TriggerStatus.Start;

            if (_lastTriggerStatus == TriggerStatus.End) {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value1, value2, value3,value4, TriggerActions.Open);
            }
        }
        else if ((value1 < MinLimit || value2 < MinLimit) && (value3 < MinLimit || value4 < MinLimit))
        {
            CurrentTriggerStatus = TriggerStatus.End;
            if (_lastTriggerStatus == TriggerStatus.Start)
            {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value1, value2, value3,value4, TriggerActions.Close);
            }
        }
    }
    protected virtual void AddEventListener(float arg1, float arg2,float arg3 ,float arg4, TriggerActions action)
    {
        if (TriggerEvent != null)
        {
            TriggerEvent(this, new TriggerMutilEventArgs(arg1, arg2,arg3,arg4, action));
        }
    }
    protected virtual void RemoveEventListener()
    {
        
    }
}
