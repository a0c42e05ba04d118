/// <summary>
/// A single value, Normal, which is also any field's default.
/// </summary>
public enum EffctType
{
    Normal
}
