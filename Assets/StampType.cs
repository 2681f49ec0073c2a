/// <summary>
/// Seven stamps valued 0 to 6; NONE = 0 is the default.
/// </summary>
public enum StampType
{
    NONE,
    ESTIMATE,
    FAKE,
    PAWNED,
    STOLEN,
    NEW,
    REPLICA
}
