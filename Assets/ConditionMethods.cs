/*
 * Turns condition codes paired with a string value into player-facing descriptions and into
 * true/false checks against the current Game. ParseCondition reads a Condition from text.
 * GetDescription and IsValid each switch on the same Condition and read the same value string,
 * whose meaning depends on the case: an ID, an amount, a level or an enum name. Some conditions
 * carry part of their meaning in the member name itself, such as the count at the end of
 * ITEM_RARITY_2, or an employee type or skill name that is reparsed from condition.ToString().
 * Both switch methods catch every exception, log it, and fall back to an empty string or false.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Localization;

public static class ConditionMethods
{
    /// <summary>
    /// Parses the exact member name with no case change, unlike the other parsers here, which
    /// upper-case first. A null or empty string falls through to the UnityException below. Text
    /// that Enum.Parse rejects is logged and the same exception is rethrown, so callers get either
    /// a Condition or an exception, never a default.
    /// </summary>
    public static Condition ParseCondition(string conditionString)
    {
        try {
            if (!String.IsNullOrEmpty(conditionString))
                return (Condition)Enum.Parse(typeof(Condition), conditionString);
        } catch (Exception e)
        {
            Debug.LogError("Cannot parse " + "Condition" + " " + e.Message);
            // A bare throw keeps the original exception and stack trace instead of starting a new
            // one.
            throw;
        }
        throw new UnityException("Cannot parse " + "Condition" + " " + conditionString);
    }

    /// <summary>
    /// Every member other than NONE counts as special, so a newly added Condition member is special
    /// unless this switch gains a case for it.
    /// </summary>
    public static bool IsSpecial(this Condition condition)
    {
        switch (condition) {
            case Condition.NONE: return false;
            default: return true;
        }
    }

    /// <summary>
    /// Wraps the text built by the matching case in square brackets. Conditions with no visible
    /// description return an empty string rather than "[]". So do unlisted conditions and any
    /// exception raised while parsing value, so a caller cannot tell these outcomes apart from the
    /// result.
    /// </summary>
    public static string GetDescription(this Condition condition, string value, Game game) {
        // The opening bracket is added here and the closing one only at the final return, so every
        // early return below yields an empty string with no brackets at all.
        string ret = "[";

        try {
            switch (condition) {
                // These conditions are flags, bounds or modifier checks that this method never
                // turns into text; they produce an empty string.
                case Condition.NONE:
                case Condition.ENCOUNTER:
                case Condition.ENCOUNTER_NOT:
                case Condition.CHOICE:
                case Condition.CHOICE_NOT:
                case Condition.FAME_LEVEL_MIN:
                case Condition.FAME_LEVEL_MAX:
                case Condition.REPUTATION_LEVEL_MIN:
                case Condition.REPUTATION_LEVEL_MAX:
                case Condition.DISTRICT_MIN:
                case Condition.DISTRICT_MAX:
                case Condition.QUEST:
                case Condition.QUEST_NOT:
                case Condition.SHOP_MIN:
                case Condition.SHOP_MAX:
                case Condition.NO_MOD_CUSTOMERS:
                case Condition.NO_MOD_ITEM_PRICES:
                case Condition.NO_MOD_FAKES:
                    return "";
                case Condition.CASH: {
                    // Here value is the raw amount: "500" becomes 500 and is shown formatted as
                    // local currency.
                    long cash = long.Parse(value);
                    ret += TextService.GetLabelAndValue(TextService.Cash(), LocalizationManager.Instance.GetLocalizedStringForCurrency(cash), negative: false, detailed: false);
                    break;
                }
                case Condition.LEVEL_CASH: {
                    // Here value is not an amount but an int handed to
                    // FameLevelMethods.GetLevelCash together with the current fame level. The
                    // returned cash is what gets shown, matching the check IsValid makes for
                    // LEVEL_CASH.
                    long cash = FameLevelMethods.GetLevelCash(game.FameLevel, int.Parse(value));
                    ret += TextService.GetLabelAndValue(TextService.Cash(), LocalizationManager.Instance.GetLocalizedStringForCurrency(cash), negative: false, detailed: false);
                    break;
                }
                case Condition.ITEM_RARITY_1:
                case Condition.ITEM_RARITY_2:
                case Condition.ITEM_RARITY_3:
                {
                    // The item count comes from the member name, not from value:
                    // "ITEM_RARITY_2".Split('_') gives ITEM, RARITY and 2, so index 2 yields " 2".
                    // value holds the rarity name instead.
                    string numberOfItems = " " + condition.ToString().Split('_')[2];
                    ret += TextService.GetLabelAndValue(RarityMethods.GetEnumName(), RarityMethods.GetName(RarityMethods.ParseRarity(value)) + numberOfItems, negative: false, detailed: false);
                    break;
                }
                case Condition.ITEM_CATEGORY_1:
                case Condition.ITEM_CATEGORY_2:
                case Condition.ITEM_CATEGORY_3:  {
                    // Same scheme as rarity: the count is the third part of the member name, and
                    // value holds the category name.
                    string numberOfItems = " " + condition.ToString().Split('_')[2];
                    ret += TextService.GetLabelAndValue(ItemCategoryMethods.GetEnumName(), ItemCategoryMethods.GetName(ItemCategoryMethods.ParseItemCategory(value)) + numberOfItems, negative: false, detailed: false);
                    break;
                }
                case Condition.ITEM_FAKE:
                    ret += TextService.GetLabelAndValue(TextService.Fake(), value, negative: false, detailed: false);
                    break;
                case Condition.ITEM_NO_FAKES:
                    // ITEM_NO_FAKES ignores value and always shows a count of 0.
                    ret += TextService.GetLabelAndValue(TextService.Fake(), "0", negative: false, detailed: false);
                    break;
                case Condition.ITEM_REPAIRABLE:
                    // The label is the GOOD item-condition name followed by "-", and the
                    // damageable case below uses BAD followed by "+". value is shown as the count.
                    ret += TextService.GetLabelAndValue(ItemConditionMethods.GetEnumName() + " " + ItemConditionMethods.GetName(ItemCondition.GOOD) + "-", value, negative: false, detailed: false);
                    break;
                case Condition.ITEM_DAMAGEABLE:
                    ret += TextService.GetLabelAndValue(ItemConditionMethods.GetEnumName() + " " + ItemConditionMethods.GetName(ItemCondition.BAD) + "+", value, negative: false, detailed: false);
                    break;
                case Condition.ITEM:
                    ret += TextService.GetLabelAndValue(TextService.Item(), value, negative: false, detailed: false);
                    break;
                case Condition.ITEM_FREE_SLOTS:
                    ret += TextService.GetLabelAndValue(TextService.InventorySlots(), value, negative: false, detailed: false);
                    break;
                case Condition.EMPLOYEE:
                    ret += TextService.GetLabelAndValue(TextService.Employee(), value, negative: false, detailed: false);
                    break;
                case Condition.EMPLOYEE_FREE_SLOTS:
                    ret += TextService.GetLabelAndValue(TextService.EmployeeSlots(), value, negative: false, detailed: false);
                    break;
                case Condition.ANALYST:
                case Condition.CLERK:
                case Condition.LUCKY_GUY:
                case Condition.PROFILER:
                case Condition.ADVERTISER:
                case Condition.BOUNCER:
                case Condition.EXPERT:
                case Condition.RESTORER:
                case Condition.BRAINWASHER:
                case Condition.FORGER:
                    // Relies on each of these Condition member names also being an EmployeeType
                    // name. value is the minimum employee level.
                    ret += EmployeeTypeMethods.GetNameAndLevel(EmployeeTypeMethods.ParseEmployeeType(condition.ToString()), int.Parse(value));
                    break;
                case Condition.CHARISMA:
                case Condition.COMPETENCE:
                case Condition.INSIGHT:
                case Condition.LUCK:
                    // Same name reuse as for employees, but against PlayerSkill. value is the
                    // required skill value.
                    ret += TextService.GetLabelAndValue(PlayerSkillMethods.GetName(PlayerSkillMethods.ParsePlayerSkill(condition.ToString())), value, negative: false, detailed: false);
                    break;
                case Condition.CHARGE_BRAINWASHER:
                    // Passes both the required charges from value and the shop's current charges,
                    // so the label can show both numbers.
                    ret += TextService.ConsumeChargesLabel(EmployeeType.BRAINWASHER, int.Parse(value), game.Shop.BrainwashCharges, detailed: false);
                    break;
                case Condition.CHARGE_EXPERT:
                    ret += TextService.ConsumeChargesLabel(EmployeeType.EXPERT, int.Parse(value), game.Shop.ExpertCharges, detailed: false);
                    break;
                case Condition.ITEM_STOLEN:
                    ret += TextService.GetLabelAndValue(TextService.Stolen(), value, negative: false, detailed: false);
                    break;
                default:
                    // Any member not listed above lands here and returns an empty string after
                    // logging.
                    Debug.LogError("Condition " + condition.ToString() + " not managed by ConditionMethods.GetName!");
                    return "";
            }
        } catch (Exception e) {
            // Parse failures land here, such as a non-numeric value where an int or long is
            // expected. The caller gets an empty string.
            Debug.LogError("Exception while getting name for condition " + condition.ToString() + " with value " + value + ": " + e.ToString());
            return "";
        }

        return ret + "]";
    }

    /// <summary>
    /// Reports whether the game currently meets the condition for the given value. Most cases
    /// compare a current count or level against value with &gt;=, so value is a minimum; the _MAX
    /// variants use &lt;= and the _NOT variants negate. An exception anywhere, from bad value text
    /// or from a missing part of game, makes the result false.
    /// </summary>
    public static bool IsValid(this Condition condition, string value, Game game)
    {
        try {
            switch (condition) {
                case Condition.NONE:
                    return true;
                case Condition.ENCOUNTER:
                    // value is an encounter ID looked up among completed encounters; the CHOICE
                    // cases do the same with completed choice IDs.
                    return game.CompletedEncounters.Contains(int.Parse(value));
                case Condition.ENCOUNTER_NOT:
                    return !game.CompletedEncounters.Contains(int.Parse(value));
                case Condition.CHOICE:
                    return game.CompletedEncounterChoices.Contains(int.Parse(value));
                case Condition.CHOICE_NOT:
                    return !game.CompletedEncounterChoices.Contains(int.Parse(value));
                case Condition.CASH:
                    return game.Cash >= long.Parse(value);
                case Condition.LEVEL_CASH:
                    return game.Cash >= FameLevelMethods.GetLevelCash(game.FameLevel, int.Parse(value));
                case Condition.ITEM:
                    // With all four filter arguments null, this counts every item that
                    // GetItemsForEncounter returns for the shop.
                    return game.Shop.GetItemsForEncounter(null, null, null, null).Count >= int.Parse(value);
                case Condition.ITEM_FREE_SLOTS:
                    return game.Shop.NumberOfFreeInventorySlots >= int.Parse(value);
                case Condition.ITEM_RARITY_1:
                case Condition.ITEM_RARITY_2:
                case Condition.ITEM_RARITY_3:
                    // value names the rarity, while the required count comes from the member name.
                    // For example, ITEM_RARITY_3 needs at least 3 items of that rarity.
                    return game.Shop.GetItemsForEncounter(RarityMethods.ParseRarity(value), null, null, null).Count >= int.Parse(condition.ToString().Split('_')[2]);
                case Condition.ITEM_CATEGORY_1:
                case Condition.ITEM_CATEGORY_2:
                case Condition.ITEM_CATEGORY_3:
                    return game.Shop.GetItemsForEncounter(null, ItemCategoryMethods.ParseItemCategory(value), null, null).Count >= int.Parse(condition.ToString().Split('_')[2]);
                case Condition.ITEM_FAKE:
                    return game.Shop.GetItemsForEncounter(null, null, true, null).Count >= int.Parse(value);
                case Condition.ITEM_NO_FAKES:
                    // value is ignored. This passes only when the same query used for ITEM_FAKE
                    // returns no items.
                    return game.Shop.GetItemsForEncounter(null, null, true, null).Count == 0;
                case Condition.ITEM_REPAIRABLE:
                    return game.Shop.NumberOfRepairableItems >= int.Parse(value);
                case Condition.ITEM_DAMAGEABLE:
                    return game.Shop.NumberOfDamageableItems >= int.Parse(value);
                case Condition.EMPLOYEE:
                    return game.Shop.NumberOfFilledEmployeeSlots >= int.Parse(value);
                case Condition.EMPLOYEE_FREE_SLOTS:
                    return game.Shop.NumberOfFreeEmployeeSlots >= int.Parse(value);
                case Condition.ANALYST:
                case Condition.CLERK:
                case Condition.LUCKY_GUY:
                case Condition.PROFILER:
                case Condition.ADVERTISER:
                case Condition.BOUNCER:
                case Condition.EXPERT:
                case Condition.RESTORER:
                case Condition.BRAINWASHER:
                case Condition.FORGER:
                    // The member name is reparsed as an EmployeeType. The condition holds if any
                    // single employee of that type has a level at or above value.
                    List<Employee> employees = game.Shop.GetEmployeeListByType(EmployeeTypeMethods.ParseEmployeeType(condition.ToString()));
                    // With no employees of the type, the loop never runs and the result is false
                    // without value being parsed. A bad value only throws, and is caught, when at
                    // least one such employee exists.
                    foreach(Employee employee in employees) {
                        if (employee.Level >= int.Parse(value))
                            return true;
                    }
                    return false;
                case Condition.CHARISMA:
                case Condition.COMPETENCE:
                case Condition.INSIGHT:
                case Condition.LUCK:
                    return game.GetActualPlayerSkillValue(PlayerSkillMethods.ParsePlayerSkill(condition.ToString())) >= int.Parse(value);
                case Condition.FAME_LEVEL_MIN:
                    // Compares by the enums' underlying values, so the declared order of FameLevel
                    // decides which levels count as higher. The reputation and district cases work
                    // the same way.
                    return game.FameLevel >= FameLevelMethods.ParseFameLevel(value);
                case Condition.FAME_LEVEL_MAX:
                    return game.FameLevel <= FameLevelMethods.ParseFameLevel(value);
                case Condition.REPUTATION_LEVEL_MIN:
                    return game.Player.ReputationLevel >= ReputationLevelMethods.ParseReputationLevel(value);
                case Condition.REPUTATION_LEVEL_MAX:
                    return game.Player.ReputationLevel <= ReputationLevelMethods.ParseReputationLevel(value);
                case Condition.CHARGE_BRAINWASHER:
                    return game.Shop.BrainwashCharges >= int.Parse(value);
                case Condition.CHARGE_EXPERT:
                    return game.Shop.ExpertCharges >= int.Parse(value);
                case Condition.DISTRICT_MIN:
                    return game.Shop.BaseShop.District >= DistrictMethods.ParseDistrict(value);
                case Condition.DISTRICT_MAX:
                    return game.Shop.BaseShop.District <= DistrictMethods.ParseDistrict(value);
                case Condition.QUEST:
                    // value here is passed to IsQuestActive as text, without parsing.
                    return game.IsQuestActive(value);
                case Condition.QUEST_NOT:
                    return !game.IsQuestActive(value);
                case Condition.ITEM_STOLEN:
                    return game.Shop.GetItemsForEncounter(null, null, null, true).Count >= int.Parse(value);
                case Condition.SHOP_MIN:
                {
                    // Shops are compared by their position in the ordered ID list, not by the ID
                    // numbers. IndexOf returns -1 for an ID missing from the list, so an unknown
                    // value ID makes SHOP_MIN pass and SHOP_MAX fail for any listed current shop.
                    List<int> shopIds = DatabaseManager.Instance.DataService.GetAllShopsIDOrderedList();
                    return shopIds.IndexOf(game.Shop.BaseShop.Id) >= shopIds.IndexOf(int.Parse(value));
                }
                case Condition.SHOP_MAX:
                {
                    List<int> shopIds = DatabaseManager.Instance.DataService.GetAllShopsIDOrderedList();
                    return shopIds.IndexOf(game.Shop.BaseShop.Id) <= shopIds.IndexOf(int.Parse(value));
                }
                case Condition.NO_MOD_CUSTOMERS:
                    // This is an exact float comparison with 0, so any nonzero active modifier
                    // fails these checks, however small.
                    return game.GetActiveEncounterEffectCustomerQueueModifier() == 0f;
                case Condition.NO_MOD_ITEM_PRICES:
                    return game.GetActiveEncounterEffectItemPriceModifier() == 0f;
                case Condition.NO_MOD_FAKES:
                    return game.GetActiveEncounterEffectFakeItemModifier() == 0f;
                default:
                    // Unlisted members are treated as not met, after logging.
                    Debug.LogError("Condition " + condition.ToString() + " not managed by ConditionMethods.IsValid!");
                    return false;
            }
        } catch (Exception e) {
            Debug.LogError("Exception while checking condition " + condition.ToString() + " with value " + value + ": " + e.ToString());
            return false;
        }
    }
}
