[System.Serializable]
public enum AuctionType
{
    /// <summary>
    /// Saved by number in AuctionEvent, so append new auction kinds at the end.
    /// </summary>
    BUY,
    SELL,
    STORAGE
}
