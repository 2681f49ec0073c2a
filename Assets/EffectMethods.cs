using System;
using UnityEngine;
using Localization;

/// <summary>
/// Parsing of encounter effects from data, their kinds, and the line that tells the player what an
/// effect did.
/// </summary>
public static class EffectMethods
{
    public static Effect ParseEffect(string effectString)
    {
        try {
            if (!string.IsNullOrEmpty(effectString))
                return (Effect)Enum.Parse(typeof(Effect), effectString.ToUpper());
        } catch (Exception e) {
            Debug.LogError("Cannot parse " + "Effect" + " " + e.Message);
        }
        Debug.LogError("Cannot parse " + "Effect" + " " + effectString);
        return Effect.NOTHING;
    }

    /// <summary>
    /// The MOD effects last Life days and change customers, item prices or fakes by Value percent
    /// while they run.
    /// </summary>
    public static bool IsModEffect(Effect effect)
    {
        switch (effect) {
            case Effect.MOD_CUSTOMERS:
            case Effect.MOD_ITEM_PRICES:
            case Effect.MOD_FAKES:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// These effects act on an item the player picks, offered by Shop.GetChoosableItemsForEncounterEffect.
    /// </summary>
    public static bool RequiresChooseItem(Effect effect)
    {
        return effect == Effect.ITEM_RARITY_REMOVE_1 || effect == Effect.ITEM_CATEGORY_REMOVE_1;
    }

    /// <summary>
    /// Returns "label: value" with the key "effect" + Capitalize(lowercased name), for example
    /// effectItem_repair. A negative value is a loss and is shown as one; extra (item names, an
    /// employee, a quest name) follows the value, and a life above 0 adds the days left. FLAVOR_TEXT
    /// returns extra itself; with no value to show, the label stands alone; a hidden quest gives
    /// "".
    /// </summary>
    public static string GetDescription(Effect effect, long value, int life, string extra = "")
    {
        if (effect == Effect.NOTHING)
            return TextService.NothingHappens();
        if (effect == Effect.FLAVOR_TEXT)
            return extra;

        string label = LocalizationManager.Instance.GetTextByKey("effect" + TextService.Capitalize(effect.ToString().ToLower()));
        string valueText;
        switch (effect) {
            case Effect.CASH:
            case Effect.LEVEL_CASH:
                valueText = LocalizationManager.Instance.GetLocalizedStringForCurrency(value);
                break;
            case Effect.MOD_CUSTOMERS:
            case Effect.MOD_ITEM_PRICES:
            case Effect.MOD_FAKES:
                valueText = (value > 0 ? "+" : "") + value + "%";
                break;
            case Effect.QUEST_ADD:
                valueText = "";
                extra = QuestTypeMethods.ParseQuestType(extra).GetDescription();
                // A hidden quest has no description and is added without telling the player.
                if (string.IsNullOrEmpty(extra))
                    return "";
                break;
            default:
                valueText = value == 0 ? "" : (value > 0 ? "+" : "") + value;
                break;
        }

        if (!string.IsNullOrEmpty(extra))
            valueText += (valueText == "" ? "" : " ") + extra;
        if (life > 0)
            valueText += " (" + TextService.DaysLeft(life) + ")";
        // Effects with nothing to count, such as an item put on the counter, show the label alone.
        if (valueText == "")
            return label;

        return TextService.GetLabelAndValue(label, valueText, negative: value < 0, detailed: false);
    }
}
