/// <summary>
/// Eleven ranges with explicit values 0 to 10, rising in listed order; ONE_THOUSAND is the default.
/// </summary>
[System.Serializable]
public enum PriceRange
{
    ONE_THOUSAND = 0,
    FIVE_THOUSAND = 1,
    TEN_THOUSAND = 2,
    FIFTY_THOUSAND = 3,

    ONE_HUNDRED_THOUSAND = 4,
    FIVE_HUNDRED_THOUSAND = 5,
    
    ONE_MILLION = 6,
    FIVE_MILLION = 7,
    TEN_MILLION = 8,
    FIFTY_MILLION = 9,

    PORCODDUE_MILLION = 10
}
