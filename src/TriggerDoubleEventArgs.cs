/// <summary>
/// Event data: two floats and a TriggerActions value, stored by the constructor as given.
/// </summary>
public class TriggerDoubleEventArgs
{
    public float Arg1;
    public float Arg2;
    public TriggerActions Action;

    public TriggerDoubleEventArgs(float arg1, float arg2, TriggerActions action)
    {
        Arg1 = arg1;
        Arg2 = arg2;
        Action = action;
    }
}
