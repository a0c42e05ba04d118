/// <summary>
/// Open or Close, as carried by the Trigger*EventArgs classes; Open is the default.
/// </summary>
public enum TriggerActions
{
    Open,
    Close
}
