/// <summary>
/// Event data: one float and a TriggerActions value, stored by the constructor.
/// </summary>
public class TriggerEventArgs
{
    public float Arg1;
    public TriggerActions Action;

    public TriggerEventArgs(float arg1, TriggerActions action)
    {
        Arg1 = arg1;
        Action = action;
    }
}
