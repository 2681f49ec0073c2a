/// <summary>
/// Four tabs valued 0 to 3; the first three share values with TrophyHallBestItemsTab.
/// </summary>
public enum TrophyHallTab
{
    NONE,
    BEST_SOLD,
    BEST_PURCHASED,
    PERSONAL_COLLECTION
}
