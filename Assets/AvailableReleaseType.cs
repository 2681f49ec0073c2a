/// <summary>
/// The release that remote config reports as available; NONE adds nothing to the news ticker.
/// </summary>
public enum AvailableReleaseType
{
    NONE,
    PRODUCTION
}
