/// <summary>
/// An enum with no named members; StartCoNanEffectEventArgs carries one of its values in Arg.
/// </summary>
public enum EffectEventStatusType
{
}
