/// <summary>
/// Three modes numbered 0 to 2; Avatar, first, is the default.
/// </summary>
public enum FrontCamerarSwitchMode
{
    Avatar,
    Mask,
    CosPlay
}
