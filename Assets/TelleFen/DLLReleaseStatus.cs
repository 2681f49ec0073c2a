namespace TelleFen
{
    /// <summary>
    /// The release state of the promoted game that remote config reports; NOT_ANNOUNCED hides the
    /// promo button.
    /// </summary>
    public enum DLLReleaseStatus
    {
        NOT_ANNOUNCED,
        ANNOUNCED,
        RELEASED
    }
}
