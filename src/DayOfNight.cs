/// <summary>
/// Day is listed first, so an unset DayOfNight field is Day.
/// </summary>
public enum DayOfNight
{
    Day,
    Night
}
