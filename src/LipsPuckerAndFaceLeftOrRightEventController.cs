/*
 * Raises Open when either of the first two samples is above Maxlimit and either the third is above
 * Maxlimit_FaceLeft or the fourth is below Maxlimit_FaceRight. Raises Close when either of the
 * first two is below MinLimit, or when the third is below MinLimit_FaceLeft and the fourth is
 * above MinLimit_FaceRight. Events fire only on a flip from the stored state, which starts at
 * Start.
 */
using UnityEngine;

public class LipsPuckerAndFaceLeftOrRightEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus = TriggerStatus.Start;
    private TriggerStatus _lastTriggerStatus = TriggerStatus.Start;
    public float MinLimit = 0.1f;
    public float Maxlimit = 0.5f;
    public float MinLimit_FaceLeft = 185f;
    public float Maxlimit_FaceLeft = 200f;
    public float MinLimit_FaceRight = 170f;
    public float Maxlimit_FaceRight = 165f;
    public delegate void TriggerEventHandler(object sender, TriggerMutilEventArgs e);
    public event TriggerEventHandler TriggerEvent;
    public void InsertData(float value1, float value2, float value3, float value4)
    {
        // Close is tested only when Open fails. For example, 0.6, 0.6, 190, 168 fails Open because
        // 190 is not above 200 and 168 is not below 165. It also fails Close because 190 is not
        // below 185, so the state holds.
        if ((value1 > Maxlimit || value2 > Maxlimit) && (value3 > Maxlimit_FaceLeft || value4 < Maxlimit_FaceRight))
        {
            CurrentTriggerStatus = TriggerStatus.Start;

            if (_lastTriggerStatus == TriggerStatus.End) {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(value1, value2, value3, value4, TriggerActions.Open);
            }
        }
        else if (value1 < MinLimit || value2 < MinLimit || (value3 < MinLimit_FaceLeft && value4 > MinLimit_FaceRight))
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
