[System.Serializable]
public enum Effect
{
    /// <summary>
    /// Stored by number in the EncounterEffect table and in saved active effects, so append new
    /// effects at the end. ITEM_RARITY_ADD_n carries its item count in the name.
    /// </summary>
    NOTHING,
    CASH,
    LEVEL_CASH,
    REPUTATION,
    ITEM,
    ITEM_REPAIR,
    ITEM_DAMAGE,
    ITEM_FAKE,
    ITEM_STOLEN,
    ITEM_RARITY_ADD_1,
    ITEM_RARITY_ADD_2,
    ITEM_RARITY_REMOVE_1,
    ITEM_CATEGORY_REMOVE_1,
    ITEM_SELL,
    ITEM_STOLEN_CREATE,
    ITEM_FAKE_CREATE,
    MOD_CUSTOMERS,
    MOD_ITEM_PRICES,
    MOD_FAKES,
    EMPLOYEE_HIRE,
    EMPLOYEE_FIRE,
    CONSUME_CHARGE_BRAINWASHER,
    CONSUME_CHARGE_EXPERT,
    FLAVOR_TEXT,
    QUEST_ADD,
    QUEST_REMOVE
}
