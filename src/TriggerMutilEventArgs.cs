/// <summary>
/// Event data with four floats, Arg1 to Arg4, and a TriggerActions value; the constructor stores
/// each argument in the field of the same position.
/// </summary>
public class TriggerMutilEventArgs
{
    public float Arg1;
    public float Arg2;
    public float Arg3;
    public float Arg4;
    public TriggerActions Action;

    public TriggerMutilEventArgs(float arg1, float arg2, float arg3, float arg4, TriggerActions action)
    {
        Arg1 = arg1;
        Arg2 = arg2;
        Arg3 = arg3;
        Arg4 = arg4;
        Action = action;
    }
}
