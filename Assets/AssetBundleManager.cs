using UnityEngine;

/// <summary>
/// Persistent singleton that hands out the game's pictures by name, plus the static rules for the
/// money tiers and for drawing a customer's looks. Customer part ids start at 1.
/// </summary>
public class AssetBundleManager : MonoSingleton<AssetBundleManager>
{
    /// <summary>
    /// Shown for an item whose own picture is missing, so GetItemSprite never returns null.
    /// </summary>
    private const string DEFAULT_ITEM_SPRITE_NAME = "DummyBox";

    private const int TOTAL_NUMBER_OF_CUSTOMER_BODY = 3;
    private const int TOTAL_NUMBER_OF_CUSTOMER_FACE = 80;
    private const int TOTAL_NUMBER_OF_CUSTOMER_HAIR = 80;

    /// <summary>
    /// Dresses are drawn per body, so each entry is the dress count of one body, indexed by body id
    /// minus one.
    /// </summary>
    public static readonly int[] TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE = { 10, 10, 10 };
    public static readonly int[] TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE = { 10, 10, 10 };

    /// <summary>
    /// The highest price of each money tier but the last, ascending: tier 1 goes up to the first
    /// value, and any price above the last value is tier 18.
    /// </summary>
    private static readonly long[] MONEY_TIER_MAX_PRICES = { 10, 25, 50, 100, 250, 500, 1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 10000000 };

    #region Rules

    /// <summary>
    /// Every price gets a tier from 1 to 18, zero and negative prices included (tier 1).
    /// </summary>
    public static int GetMoneyTierId(long price)
    {
        for (int i = 0; i < MONEY_TIER_MAX_PRICES.Length; i++)
        {
            if (price <= MONEY_TIER_MAX_PRICES[i])
            {
                return i + 1;
            }
        }
        return MONEY_TIER_MAX_PRICES.Length + 1;
    }

    public static int GetRandomCustomerBodyId(Gender gender)
    {
        return Random.Range(1, TOTAL_NUMBER_OF_CUSTOMER_BODY + 1);
    }

    public static int GetRandomCustomerFaceId(Gender gender)
    {
        return Random.Range(1, TOTAL_NUMBER_OF_CUSTOMER_FACE + 1);
    }

    public static int GetRandomCustomerHairId(Gender gender)
    {
        return Random.Range(1, TOTAL_NUMBER_OF_CUSTOMER_HAIR + 1);
    }

    public static int GetRandomCustomerDressId(Gender gender, int bodyId)
    {
        int[] dressPerBody = gender == Gender.F ? TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE : TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE;
        return Random.Range(1, dressPerBody[bodyId - 1] + 1);
    }

    #endregion

    #region Shop table, one set per district

    public Sprite GetTableSprite(District district) { return GetDistrictSprite("Table", district); }
    public Sprite GetMatSprite(District district) { return GetDistrictSprite("Mat", district); }
    public Sprite GetTabletHandlerSprite(District district) { return GetDistrictSprite("TabletHandler", district); }
    public Sprite GetArrowConnectorSprite(District district) { return GetDistrictSprite("ArrowConnector", district); }
    public Sprite GetDisplaySprite(District district) { return GetDistrictSprite("Display", district); }
    public Sprite GetVButtonSprite(District district) { return GetDistrictSprite("VButton", district); }
    public Sprite GetVButtonPushSprite(District district) { return GetDistrictSprite("VButtonPush", district); }
    public Sprite GetXButtonSprite(District district) { return GetDistrictSprite("XButton", district); }
    public Sprite GetXButtonPushSprite(District district) { return GetDistrictSprite("XButtonPush", district); }
    public Sprite GetArrowUpSprite(District district) { return GetDistrictSprite("ArrowUp", district); }
    public Sprite GetArrowUpPushSprite(District district) { return GetDistrictSprite("ArrowUpPush", district); }
    public Sprite GetArrowDownSprite(District district) { return GetDistrictSprite("ArrowDown", district); }
    public Sprite GetArrowDownPushSprite(District district) { return GetDistrictSprite("ArrowDownPush", district); }
    public Sprite GetHaggleBoardSprite(District district) { return GetDistrictSprite("HaggleBoard", district); }
    public Sprite GetHaggleBoardSpriteAddon(District district) { return GetDistrictSprite("HaggleBoardAddon", district); }

    #endregion

    #region Characters

    public Sprite GetAvatarFullImage(int avatarId) { return GetSprite("Avatars/Full_" + avatarId); }
    public Sprite GetAvatarPortraitImage(int avatarId) { return GetSprite("Avatars/Portrait_" + avatarId); }
    public Sprite GetEmployeeFullImage(EmployeeType employeeType, int level) { return GetSprite("Employees/Full_" + employeeType + "_" + level); }
    public Sprite GetEmployeePortraitImage(EmployeeType employeeType, int level) { return GetSprite("Employees/Portrait_" + employeeType + "_" + level); }
    public Sprite GetRecurrentCharacterImage(string spriteName) { return GetSprite("Characters/" + spriteName); }

    /// <summary>
    /// Customer layers: head and body are tinted by the caller, and dresses are drawn per body.
    /// </summary>
    public Sprite GetHeadSprite(Gender gender) { return GetSprite("Customers/" + gender + "_Head"); }
    public Sprite GetHairSprite(Gender gender, int hairId) { return GetSprite("Customers/" + gender + "_Hair_" + hairId); }
    public Sprite GetFaceSprite(Gender gender, int faceId) { return GetSprite("Customers/" + gender + "_Face_" + faceId); }
    public Sprite GetBodySprite(Gender gender, int bodyId) { return GetSprite("Customers/" + gender + "_Body_" + bodyId); }
    public Sprite GetDressSprite(Gender gender, int bodyId, int dressId) { return GetSprite("Customers/" + gender + "_Body_" + bodyId + "_Dress_" + dressId); }

    #endregion

    #region Items, shops and scenes

    public Sprite GetItemSprite(string spriteName)
    {
        Sprite sprite = GetSprite("Items/" + spriteName);
        if (sprite == null)
        {
            Debug.LogWarning("Item sprite " + spriteName + " not found, using " + DEFAULT_ITEM_SPRITE_NAME);
            sprite = GetSprite("Items/" + DEFAULT_ITEM_SPRITE_NAME);
        }
        return sprite;
    }

    public Sprite GetConditionLayerSprite(string spriteName) { return GetSprite("Conditions/" + spriteName); }
    public Sprite GetMoneyTierSprite(long price) { return GetSprite("MoneyTiers/MoneyTier_" + GetMoneyTierId(price)); }
    public Sprite GetShopSprite(string spriteName) { return GetSprite("Shops/" + spriteName); }
    public Sprite GetMyHomeSprite(MyHomeAssetSlot myHomeAssetSlot, string spriteName) { return GetSprite("MyHome/" + myHomeAssetSlot + "/" + spriteName); }
    public Sprite GetEndGameBackgroundImage(EndGameType endGameType) { return GetSprite("EndGame/" + endGameType); }

    #endregion

    private Sprite GetDistrictSprite(string part, District district)
    {
        return GetSprite("ShopTable/" + district + "/" + part);
    }

    private static Sprite GetSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }
}
