/// <summary>
/// Six kinds starting at 1, so LEAST_TIME_TO_WIN is 6; 0 matches none.
/// </summary>
public enum LeaderboardType
{
    TOP_GROSSING = 1,
    TOP_GROSSING_FIRST_4_WEEKS,
    TOP_GROSSING_FIRST_16_WEEKS,
    TOP_GROSSING_ITEM,
    LEAST_DAYS_TO_WIN,
    LEAST_TIME_TO_WIN
}
