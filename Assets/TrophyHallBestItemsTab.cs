/// <summary>
/// NONE is 0, and BEST_SOLD = 1 and BEST_PURCHASED = 2 match TrophyHallTab's values.
/// </summary>
public enum TrophyHallBestItemsTab
{
    NONE,
    BEST_SOLD,
    BEST_PURCHASED
}
