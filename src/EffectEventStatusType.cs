public enum EffectEventStatusType
{
    Start,
    End
}
