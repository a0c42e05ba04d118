/// <summary>
/// Start comes first, so a detector that leaves its status at the default starts as Start.
/// </summary>
public enum TriggerStatus
{
    Start,
    End
}
