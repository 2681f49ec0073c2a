/// <summary>
/// Five implicit values 0 to 4; BASIC is the default.
/// </summary>
public enum ItemDescriptionType 
{
    BASIC,
    COMPACT,
    FULL,
    COMPACT_DETAILS_ONLY,
    FULL_DETAILS_ONLY,
}
