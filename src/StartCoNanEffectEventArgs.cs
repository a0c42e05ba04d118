/// <summary>
/// Event data holding one EffectEventStatusType value, which the constructor stores.
/// </summary>
public class StartCoNanEffectEventArgs
{
    public EffectEventStatusType Arg;

    public StartCoNanEffectEventArgs(EffectEventStatusType arg)
    {
        Arg = arg;
    }
}
