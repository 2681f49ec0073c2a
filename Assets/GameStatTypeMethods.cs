/*
 * Turns a GameStatType into a localized display label by building LocalizationManager keys from
 * the underscore-separated parts of the enum's own name. Compound stats render as "category
 * (type)". For item-trade stats, the category is the label of a parent stat (ITEMS_SOLD or
 * ITEMS_BOUGHT), fetched by calling GetName on it, which resolves through the default branch. The
 * type part comes from another localization key, a rarity name, or a TextService helper, depending
 * on the stat. Renaming an enum member changes the keys it looks up.
 */
using Localization;
using System;

public static class GameStatTypeMethods
{
    public static string GetName(this GameStatType gameStatType)
    {
        switch (gameStatType)
        {
            case GameStatType.EARNINGS_ITEM:
            case GameStatType.EXPENSES_ITEM:
            case GameStatType.EARNINGS_SHOP:
            case GameStatType.EXPENSES_SHOP:
            case GameStatType.EARNINGS_ENCOUNTER:
            case GameStatType.EXPENSES_ENCOUNTER:
            case GameStatType.EARNINGS_BANK:
            case GameStatType.EXPENSES_BANK:
            case GameStatType.EARNINGS_MYHOME:
            case GameStatType.EXPENSES_MYHOME:
                {
                    // The category key is "gameStatType" plus the first segment, lowered and
                    // passed to TextService.Capitalize; for EARNINGS_SHOP the segment is
                    // "EARNINGS", lowered to "earnings" before capitalizing.
                    string category = LocalizationManager.Instance.GetTextByKey("gameStatType" + TextService.Capitalize(gameStatType.ToString().Split('_')[0].ToLower()));
                    // The second segment, lowered (for EARNINGS_SHOP, "shop"), is looked up as a
                    // key with no prefix, unlike the category key.
                    string type = LocalizationManager.Instance.GetTextByKey(gameStatType.ToString().Split('_')[1].ToLower());
                    return category + " (" + TextService.Capitalize(type) + ")";
                }
            case GameStatType.EXPENSES_SKILL:
                {
                    string category = LocalizationManager.Instance.GetTextByKey("gameStatType" + TextService.Capitalize(gameStatType.ToString().Split('_')[0].ToLower()));
                    // The skill stat has no type segment to look up; its parenthesized part comes
                    // from PlayerSkillMethods.GetEnumName and is not capitalized here.
                    string type = PlayerSkillMethods.GetEnumName();
                    return category + " (" + type + ")";
                }
            case GameStatType.ITEMS_SOLD_COMMON:
            case GameStatType.ITEMS_SOLD_UNCOMMON:
            case GameStatType.ITEMS_SOLD_RARE:
            case GameStatType.ITEMS_SOLD_EPIC:
            case GameStatType.ITEMS_SOLD_LEGENDARY:
            case GameStatType.ITEMS_SOLD_MYTHIC:
                {
                    // Index 2 is the rarity because ITEMS_SOLD_RARE splits into ITEMS, SOLD and
                    // RARE; that segment is parsed to a Rarity so the rarity's own localized name
                    // is shown.
                    string category = GetName(GameStatType.ITEMS_SOLD);
                    string type = TextService.Capitalize(RarityMethods.GetName(RarityMethods.ParseRarity(gameStatType.ToString().Split('_')[2])).ToLower());
                    return category + " (" + type + ")";
                }
            // This member needs its own case because its third segment is "FAKE", which is not a
            // rarity name and would not parse as one.
            case GameStatType.ITEMS_SOLD_FAKE_IDENTIFIED:
                {
                    string category = GetName(GameStatType.ITEMS_SOLD);
                    string type = TextService.Fake();
                    return category + " (" + type + ")";
                }
            case GameStatType.ITEMS_SOLD_STOLEN:
                {
                    string category = GetName(GameStatType.ITEMS_SOLD);
                    string type = TextService.Stolen();
                    return category + " (" + type + ")";
                }
            case GameStatType.ITEMS_BOUGHT_COMMON:
            case GameStatType.ITEMS_BOUGHT_UNCOMMON:
            case GameStatType.ITEMS_BOUGHT_RARE:
            case GameStatType.ITEMS_BOUGHT_EPIC:
            case GameStatType.ITEMS_BOUGHT_LEGENDARY:
            case GameStatType.ITEMS_BOUGHT_MYTHIC:
                {
                    string category = GetName(GameStatType.ITEMS_BOUGHT);
                    string type = TextService.Capitalize(RarityMethods.GetName(RarityMethods.ParseRarity(gameStatType.ToString().Split('_')[2])).ToLower());
                    return category + " (" + type + ")";
                }
            case GameStatType.ITEMS_BOUGHT_FAKE_IDENTIFIED:
                {
                    string category = GetName(GameStatType.ITEMS_BOUGHT);
                    string type = TextService.Fake();
                    return category + " (" + type + ")";
                }
            case GameStatType.ITEMS_BOUGHT_STOLEN:
                {
                    string category = GetName(GameStatType.ITEMS_BOUGHT);
                    string type = TextService.Stolen();
                    return category + " (" + type + ")";
                }
            case GameStatType.LOANS:
            case GameStatType.INVESTMENTS:
                {
                    // These two use the whole lowered enum name as the key, without the
                    // "gameStatType" prefix.
                    return LocalizationManager.Instance.GetTextByKey(gameStatType.ToString().ToLower());
                }
            default:
                {
                    // The key is "gameStatType" plus the whole lowered name passed to Capitalize,
                    // underscores included; for ITEMS_SOLD that is Capitalize("items_sold").
                    return LocalizationManager.Instance.GetTextByKey("gameStatType" + TextService.Capitalize(gameStatType.ToString().ToLower()));
                }
        }
    }
}
