/// <summary>
/// Six tiers valued 0 to 5; COMMON is the default.
/// </summary>
[System.Serializable]
public enum Rarity
{
    COMMON = 0,
    UNCOMMON = 1,
    RARE = 2,
    EPIC = 3,
    LEGENDARY = 4,
    MYTHIC = 5
}
