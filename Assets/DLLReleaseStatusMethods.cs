using Localization;
using TelleFen;

public static class DLLReleaseStatusMethods
{
    /// <summary>
    /// The promo window's button text, one key per status that shows the window; NOT_ANNOUNCED
    /// gives an empty string.
    /// </summary>
    public static string GetButtonLabel(DLLReleaseStatus dllReleaseStatus)
    {
        switch (dllReleaseStatus) {
            case DLLReleaseStatus.ANNOUNCED:
                return LocalizationManager.Instance.GetTextByKey("dllReleaseStatusAnnounced");
            case DLLReleaseStatus.RELEASED:
                return LocalizationManager.Instance.GetTextByKey("dllReleaseStatusReleased");
            default:
                return "";
        }
    }
}
