[System.Serializable]
public enum EndGameType
{
    /// <summary>
    /// NONE is 0, the value of a game that has not ended, so it must stay first. Saved by number
    /// in Game.
    /// </summary>
    NONE = 0,
    WIN_CASH,
    WIN_DAYS,
    LOSE_CASH,
    DEMO,
    WIN_CASH_JEWEL,
    WIN_CASH_KNOWLEDGE
}
