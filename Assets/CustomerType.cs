[System.Serializable]
public enum CustomerType
{
    /// <summary>
    /// Saved by number in Customer, so append new types at the end. The random queue only draws
    /// BUYER, SELLER and PAWNER; ENCOUNTER customers carry an Encounter.
    /// </summary>
    BUYER,
    SELLER,
    PAWNER,
    ENCOUNTER
}
