[System.Serializable]
public enum District
{
    /// <summary>
    /// Listed in the order the shops are reached, since encounter frequency and the DISTRICT_MIN
    /// and DISTRICT_MAX conditions compare districts by number. Stored by number in the database and
    /// in saves, so new districts go where they fall in that progression only before any data
    /// exists.
    /// </summary>
    SUBURB,
    INDUSTRIAL,
    ARTISTIC,
    LUXURY_TOWER
}
