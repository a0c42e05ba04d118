/// <summary>
/// Event data with three floats and a TriggerActions value; the constructor stores them as given,
/// in order.
/// </summary>
public class TriggerThreeEventArgs
{
    public float Arg1;
    public float Arg2;
    public float Arg3;
    public TriggerActions Action;

    public TriggerThreeEventArgs(float arg1, float arg2, float arg3, TriggerActions action)
    {
        Arg1 = arg1;
        Arg2 = arg2;
        Arg3 = arg3;
        Action = action;
    }
}
