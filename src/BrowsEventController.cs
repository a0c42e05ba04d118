/*
 * Two-value threshold detector that BasicExpressionEventController feeds with inner and outer brow
 * coefficients. It reports Open once both values exceed Maxlimit and Close once either drops below
 * MinLimit, with no change for values in between.
 */
using UnityEngine;

public class BrowsEventController : MonoBehaviour
{
    public TriggerStatus CurrentTriggerStatus;
    private TriggerStatus _lastTriggerStatus;
    public float MinLimit = 0.1f;
    public float Maxlimit = 0.5f;

    public delegate void TriggerEventHandler(object sender, TriggerDoubleEventArgs e);
    public event TriggerEventHandler TriggerEvent;

    public void InsertData(float value1, float value2)
    {
        // With MinLimit 0.1 and Maxlimit 0.5: (0.55, 0.6) opens, (0.55, 0.4) keeps the previous
        // status, and (0.08, 0.6) closes.
        if (value1 > Maxlimit && value2 > Maxlimit)
        {
            CurrentTriggerStatus = TriggerStatus.Start;
            // Guards against repeats, so Open fires once per transition and not on every frame the
            // brows stay up.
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
