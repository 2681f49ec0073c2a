/*
 * Ties each AchievementType to three things: the target value it must reach, the matching current
 * value read from a GameManager, and a Google Play Games id string. Many targets are parsed out of
 * the enum member's own name, so renaming a member changes its target. The two value switches must
 * stay on the same scale: days, fame level as int, base shop id, reputation level as int, stat
 * totals, or an encounter id that counts only once that encounter or choice is recorded as
 * completed. CanBeCheckedAutomatically and NeedsExactValue are flags a caller reads alongside
 * these values, and the first excludes kinds that have no target here.
 */
using System;
using UnityEngine;

public static class AchievementTypeMethods
{
  /// <summary>
  /// Returns the target for an achievement. For kinds with a plain number in the name, the member
  /// name is split on underscores and the piece at a fixed index is parsed. For example, DAYS_7
  /// gives ["DAYS","7"] and index 1 yields 7, ITEMS_SOLD_100 uses index 2 for 100, and
  /// ITEMS_SOLD_FAKE_10 uses index 3 for 10. The index must point past every word of the prefix,
  /// which is why the cases are grouped by prefix length. Suffixes that aren't plain numbers (9K,
  /// 1M, 1B, 10K) get literal values, and any kind without a case throws UnityException.
  /// </summary>
  public static long GetThresholdValueForCompletionAchievement(
    this AchievementType achievementType)
  {
    switch (achievementType)
    {
      case AchievementType.DAYS_7:
      case AchievementType.DAYS_28:
      case AchievementType.DAYS_336:
      case AchievementType.FAMELEVEL_2:
      case AchievementType.FAMELEVEL_5:
      case AchievementType.FAMELEVEL_9:
      case AchievementType.SHOP_2:
      case AchievementType.SHOP_6:
      case AchievementType.SHOP_11:
      case AchievementType.SHOP_16:
      case AchievementType.SHOP_20:
      case AchievementType.EMPLOYEE_1:
      case AchievementType.EMPLOYEE_10:
      case AchievementType.CUSTOMERS_100:
      case AchievementType.CUSTOMERS_10000:
      case AchievementType.ENCOUNTERCHOICE_2072_MAFIA_TAX_4_3:
      case AchievementType.ENCOUNTERCHOICE_2085_MAFIA_BOSS_TAX_7_1:
      case AchievementType.ENCOUNTERCHOICE_2021_POLICE_PROTECTION_3_1:
      case AchievementType.ENCOUNTER_2023_MAFIA_SUPPORT:
      case AchievementType.ENCOUNTER_2005_ROBBERY_SUCCESS:
      case AchievementType.ENCOUNTER_3005_SHOP_1_4_END:
      case AchievementType.ENCOUNTERCHOICE_3049_SHOP_2_4_END_1_3:
      case AchievementType.ENCOUNTER_3015_SHOP_3_2:
      case AchievementType.ENCOUNTERCHOICE_3093_SHOP_4_3_2_4:
      case AchievementType.ENCOUNTER_2036_QUEST_3_2_SUCCESS:
      case AchievementType.ENCOUNTER_1003_WELCOME_RAPPER:
        // For encounter kinds, index 1 is the encounter or choice id. ENCOUNTER_2023_MAFIA_SUPPORT
        // gives 2023, the same number GetCurrentValueForCompletionAchievement returns once that
        // encounter is completed; the words after the id are never read.
        return Utils.ParseLong(achievementType.ToString().Split('_')[1]);
      case AchievementType.PAWN_TASKS_10:
      case AchievementType.ITEMS_SOLD_100:
      case AchievementType.ITEMS_SOLD_10000:
      case AchievementType.ITEMS_BOUGHT_100:
      case AchievementType.ITEMS_BOUGHT_10000:
      case AchievementType.AUCTION_BUY_10:
      case AchievementType.AUCTION_SELL_10:
      case AchievementType.AUCTION_STORAGE_10:
      case AchievementType.WIN_GAME_3:
      case AchievementType.WIN_GAME_5:
        // WIN_GAME_3 splits into WIN, GAME and 3, so index 2 gives a target of 3 games won.
        return Utils.ParseLong(achievementType.ToString().Split('_')[2]);
      case AchievementType.ITEMS_SOLD_FAKE_10:
      case AchievementType.ITEMS_BOUGHT_FAKE_10:
      case AchievementType.ITEMS_SOLD_STOLEN_10:
      case AchievementType.ITEMS_BOUGHT_STOLEN_10:
        return Utils.ParseLong(achievementType.ToString().Split('_')[3]);
      case AchievementType.EARN_9K:
        return 9000;
      case AchievementType.EARN_1M:
        return 1000000;
      case AchievementType.EARN_1B:
        return 1000000000;
      case AchievementType.REPUTATION_CRIMINAL:
      case AchievementType.REPUTATION_RESPECTABLE:
        // The word after the underscore, such as CRIMINAL, is parsed as a ReputationLevel and its
        // underlying int is the target. This matches the int cast of the player's ReputationLevel
        // in the current-value switch.
        return (int) ReputationLevelMethods.ParseReputationLevel(achievementType.ToString().Split('_')[1]);
      case AchievementType.ITEMS_SOLD_PRICE_10K:
        return 10000;
      case AchievementType.ITEMS_SOLD_PRICE_1M:
        return 1000000;
      case AchievementType.ITEMS_BOUGHT_PRICE_10K:
        return 10000;
      case AchievementType.ITEMS_BOUGHT_PRICE_1M:
        return 1000000;
      default:
        throw new UnityException("No threshold value for achievement id: " + achievementType.ToString());
    }
  }

  /// <summary>
  /// Reads the live value that is compared with the threshold. Day, fame level, shop, employees,
  /// earnings and the highest sold or bought prices come from gameManager.Game, with stats taken as
  /// GameTotal from its GameStats. Customer, item, pawn task, auction and win counts come from
  /// gameManager.LifetimeStats instead. Unknown kinds log an error and return 0 rather than
  /// throwing.
  /// </summary>
  public static long GetCurrentValueForCompletionAchievement(
    this AchievementType achievementType,
    GameManager gameManager)
  {
    switch (achievementType)
    {
      case AchievementType.DAYS_7:
      case AchievementType.DAYS_28:
      case AchievementType.DAYS_336:
        return gameManager.Game.Day;
      case AchievementType.EARN_9K:
      case AchievementType.EARN_1M:
      case AchievementType.EARN_1B:
        return gameManager.Game.GameStats.GetStats(GameStatType.EARNINGS_ITEM).GameTotal;
      case AchievementType.FAMELEVEL_2:
      case AchievementType.FAMELEVEL_5:
      case AchievementType.FAMELEVEL_9:
        // The value is cast to int so it lines up with the FAMELEVEL_n thresholds; FAMELEVEL_5
        // needs a FameLevel whose underlying value is 5.
        return (int) gameManager.Game.FameLevel;
      case AchievementType.SHOP_2:
      case AchievementType.SHOP_6:
      case AchievementType.SHOP_11:
      case AchievementType.SHOP_16:
      case AchievementType.SHOP_20:
        // Shop thresholds are BaseShop ids, so SHOP_6 is compared with the Id of the current
        // shop's BaseShop.
        return gameManager.Game.Shop.BaseShop.Id;
      case AchievementType.REPUTATION_CRIMINAL:
      case AchievementType.REPUTATION_RESPECTABLE:
        return (int) gameManager.Game.Player.ReputationLevel;
      case AchievementType.ITEMS_SOLD_PRICE_10K:
      case AchievementType.ITEMS_SOLD_PRICE_1M:
        return gameManager.Game.GameStats.GetStats(GameStatType.ITEMS_SOLD_MAX_PRICE).GameTotal;
      case AchievementType.ITEMS_BOUGHT_PRICE_10K:
      case AchievementType.ITEMS_BOUGHT_PRICE_1M:
        return gameManager.Game.GameStats.GetStats(GameStatType.ITEMS_BOUGHT_MAX_PRICE).GameTotal;
      case AchievementType.EMPLOYEE_1:
      case AchievementType.EMPLOYEE_10:
        return gameManager.Game.Shop.NumberOfFilledEmployeeSlots;
      case AchievementType.CUSTOMERS_100:
      case AchievementType.CUSTOMERS_10000:
        return gameManager.LifetimeStats.GetStats(GameStatType.TOTAL_PEOPLE);
      case AchievementType.ITEMS_SOLD_FAKE_10:
        return gameManager.LifetimeStats.GetStats(GameStatType.ITEMS_SOLD_FAKE_IDENTIFIED);
      case AchievementType.ITEMS_BOUGHT_FAKE_10:
        return gameManager.LifetimeStats.GetStats(GameStatType.ITEMS_BOUGHT_FAKE_IDENTIFIED);
      case AchievementType.ITEMS_SOLD_STOLEN_10:
        return gameManager.LifetimeStats.GetStats(GameStatType.ITEMS_SOLD_STOLEN);
      case AchievementType.ITEMS_BOUGHT_STOLEN_10:
        return gameManager.LifetimeStats.GetStats(GameStatType.ITEMS_BOUGHT_STOLEN);
      case AchievementType.PAWN_TASKS_10:
        return gameManager.LifetimeStats.GetStats(GameStatType.PAWN_TASKS_COMPLETED);
      case AchievementType.ITEMS_SOLD_100:
      case AchievementType.ITEMS_SOLD_10000:
        return gameManager.LifetimeStats.GetStats(GameStatType.ITEMS_SOLD);
      case AchievementType.ITEMS_BOUGHT_100:
      case AchievementType.ITEMS_BOUGHT_10000:
        return gameManager.LifetimeStats.GetStats(GameStatType.ITEMS_BOUGHT);
      case AchievementType.AUCTION_BUY_10:
        return gameManager.LifetimeStats.GetStats(GameStatType.AUCTION_BUY_COMPLETED);
      case AchievementType.AUCTION_SELL_10:
        return gameManager.LifetimeStats.GetStats(GameStatType.AUCTION_SELL_COMPLETED);
      case AchievementType.AUCTION_STORAGE_10:
        return gameManager.LifetimeStats.GetStats(GameStatType.AUCTION_STORAGE_COMPLETED);
      case AchievementType.WIN_GAME_3:
      case AchievementType.WIN_GAME_5:
        return gameManager.LifetimeStats.NumberOfGamesWon;
      case AchievementType.ENCOUNTER_2023_MAFIA_SUPPORT:
      case AchievementType.ENCOUNTER_2005_ROBBERY_SUCCESS:
      case AchievementType.ENCOUNTER_3005_SHOP_1_4_END:
      case AchievementType.ENCOUNTER_3015_SHOP_3_2:
      case AchievementType.ENCOUNTER_2036_QUEST_3_2_SUCCESS:
      case AchievementType.ENCOUNTER_1003_WELCOME_RAPPER:
        // The id is parsed from the name the same way as the threshold, so the result is either 0
        // or exactly the threshold. ENCOUNTER_2005_ROBBERY_SUCCESS returns 2005 once 2005 is in
        // CompletedEncounters, and 0 before that.
        int encounterId = int.Parse(achievementType.ToString().Split('_')[1]);
        return !gameManager.Game.CompletedEncounters.Contains(encounterId) ? 0L : encounterId;
      case AchievementType.ENCOUNTERCHOICE_2072_MAFIA_TAX_4_3:
      case AchievementType.ENCOUNTERCHOICE_2085_MAFIA_BOSS_TAX_7_1:
      case AchievementType.ENCOUNTERCHOICE_2021_POLICE_PROTECTION_3_1:
      case AchievementType.ENCOUNTERCHOICE_3049_SHOP_2_4_END_1_3:
      case AchievementType.ENCOUNTERCHOICE_3093_SHOP_4_3_2_4:
        // This follows the same pattern against CompletedEncounterChoices. Trailing numbers in the
        // name, such as the 4_3 in the MAFIA_TAX choice, are not used; only the id at index 1 is
        // looked up.
        int encounterChoiceId = int.Parse(achievementType.ToString().Split('_')[1]);
        return !gameManager.Game.CompletedEncounterChoices.Contains(encounterChoiceId) ? 0L : encounterChoiceId;
      default:
        // Returning 0 keeps every kind without a case, including the WIN_* kinds excluded by
        // CanBeCheckedAutomatically, below any positive threshold instead of throwing.
        Debug.LogError("GetCurrentValue: can't get value for this achievementType " + achievementType.ToString());
        return 0;
    }
  }

  /// <summary>
  /// These five WIN_* achievements are excluded from automatic value checks and must be unlocked
  /// where the event happens.
  /// </summary>
  public static bool CanBeCheckedAutomatically(this AchievementType achievementType)
  {
    // The five excluded kinds have no case in GetThresholdValueForCompletionAchievement, which
    // throws for them. WIN_GAME_3 and WIN_GAME_5 are not excluded; they are counted from
    // NumberOfGamesWon.
    return achievementType != AchievementType.WIN_CASH && achievementType != AchievementType.WIN_DAYS && achievementType != AchievementType.WIN_INVESTIGATION && (achievementType != AchievementType.WIN_NO_DAMAGE && achievementType != AchievementType.WIN_THIEVES);
  }

  public static bool NeedsExactValue(this AchievementType achievementType)
  {
    // && binds tighter than ||, so this is true for REPUTATION_CRIMINAL or for any member whose
    // underlying value lies from SHOP_20 through EARN_1B inclusive. That range follows declaration
    // order in AchievementType, so inserting or moving members there changes which kinds need an
    // exact value.
    return achievementType == AchievementType.REPUTATION_CRIMINAL || achievementType >= AchievementType.SHOP_20 && achievementType <= AchievementType.EARN_1B;
  }

  /// <summary>
  /// Maps each kind to a fixed Google Play Games id string. WIN_INVESTIGATION, WIN_NO_DAMAGE and
  /// WIN_THIEVES have no case, so, like any other unlisted kind, they log an error and get an empty
  /// string.
  /// </summary>
  public static string GetGooglePlayGamesId(this AchievementType achievementType)
  {
    switch (achievementType)
    {
      case AchievementType.DAYS_7: return "GOOGLE_PLAY_ACHIEVEMENT_ID_01";
      case AchievementType.DAYS_28: return "GOOGLE_PLAY_ACHIEVEMENT_ID_02";
      case AchievementType.DAYS_336: return "GOOGLE_PLAY_ACHIEVEMENT_ID_03";
      case AchievementType.EARN_9K: return "GOOGLE_PLAY_ACHIEVEMENT_ID_04";
      case AchievementType.EARN_1M: return "GOOGLE_PLAY_ACHIEVEMENT_ID_05";
      case AchievementType.EARN_1B: return "GOOGLE_PLAY_ACHIEVEMENT_ID_06";
      case AchievementType.FAMELEVEL_2: return "GOOGLE_PLAY_ACHIEVEMENT_ID_07";
      case AchievementType.FAMELEVEL_5: return "GOOGLE_PLAY_ACHIEVEMENT_ID_08";
      case AchievementType.FAMELEVEL_9: return "GOOGLE_PLAY_ACHIEVEMENT_ID_09";
      case AchievementType.SHOP_2: return "GOOGLE_PLAY_ACHIEVEMENT_ID_10";
      case AchievementType.SHOP_6: return "GOOGLE_PLAY_ACHIEVEMENT_ID_11";
      case AchievementType.SHOP_11: return "GOOGLE_PLAY_ACHIEVEMENT_ID_12";
      case AchievementType.SHOP_16: return "GOOGLE_PLAY_ACHIEVEMENT_ID_13";
      case AchievementType.SHOP_20: return "GOOGLE_PLAY_ACHIEVEMENT_ID_14";
      case AchievementType.REPUTATION_CRIMINAL: return "GOOGLE_PLAY_ACHIEVEMENT_ID_15";
      case AchievementType.REPUTATION_RESPECTABLE: return "GOOGLE_PLAY_ACHIEVEMENT_ID_16";
      case AchievementType.ITEMS_SOLD_PRICE_10K: return "GOOGLE_PLAY_ACHIEVEMENT_ID_17";
      case AchievementType.ITEMS_SOLD_PRICE_1M: return "GOOGLE_PLAY_ACHIEVEMENT_ID_18";
      case AchievementType.ITEMS_BOUGHT_PRICE_10K: return "GOOGLE_PLAY_ACHIEVEMENT_ID_19";
      case AchievementType.ITEMS_BOUGHT_PRICE_1M: return "GOOGLE_PLAY_ACHIEVEMENT_ID_20";
      case AchievementType.EMPLOYEE_1: return "GOOGLE_PLAY_ACHIEVEMENT_ID_21";
      case AchievementType.EMPLOYEE_10: return "GOOGLE_PLAY_ACHIEVEMENT_ID_22";
      case AchievementType.CUSTOMERS_100: return "GOOGLE_PLAY_ACHIEVEMENT_ID_23";
      case AchievementType.CUSTOMERS_10000: return "GOOGLE_PLAY_ACHIEVEMENT_ID_24";
      case AchievementType.ITEMS_SOLD_FAKE_10: return "GOOGLE_PLAY_ACHIEVEMENT_ID_25";
      case AchievementType.ITEMS_BOUGHT_FAKE_10: return "GOOGLE_PLAY_ACHIEVEMENT_ID_26";
      case AchievementType.ITEMS_SOLD_STOLEN_10: return "GOOGLE_PLAY_ACHIEVEMENT_ID_27";
      case AchievementType.ITEMS_BOUGHT_STOLEN_10: return "GOOGLE_PLAY_ACHIEVEMENT_ID_28";
      case AchievementType.PAWN_TASKS_10: return "GOOGLE_PLAY_ACHIEVEMENT_ID_29";
      case AchievementType.ITEMS_SOLD_100: return "GOOGLE_PLAY_ACHIEVEMENT_ID_30";
      case AchievementType.ITEMS_SOLD_10000: return "GOOGLE_PLAY_ACHIEVEMENT_ID_31";
      case AchievementType.ITEMS_BOUGHT_100: return "GOOGLE_PLAY_ACHIEVEMENT_ID_32";
      case AchievementType.ITEMS_BOUGHT_10000: return "GOOGLE_PLAY_ACHIEVEMENT_ID_33";
      case AchievementType.AUCTION_BUY_10: return "GOOGLE_PLAY_ACHIEVEMENT_ID_34";
      case AchievementType.AUCTION_SELL_10: return "GOOGLE_PLAY_ACHIEVEMENT_ID_35";
      case AchievementType.AUCTION_STORAGE_10: return "GOOGLE_PLAY_ACHIEVEMENT_ID_36";
      case AchievementType.WIN_DAYS: return "GOOGLE_PLAY_ACHIEVEMENT_ID_37";
      case AchievementType.WIN_CASH: return "GOOGLE_PLAY_ACHIEVEMENT_ID_38";
      case AchievementType.WIN_GAME_3: return "GOOGLE_PLAY_ACHIEVEMENT_ID_39";
      case AchievementType.WIN_GAME_5: return "GOOGLE_PLAY_ACHIEVEMENT_ID_40";
      case AchievementType.ENCOUNTERCHOICE_2072_MAFIA_TAX_4_3: return "GOOGLE_PLAY_ACHIEVEMENT_ID_41";
      case AchievementType.ENCOUNTERCHOICE_2085_MAFIA_BOSS_TAX_7_1: return "GOOGLE_PLAY_ACHIEVEMENT_ID_42";
      case AchievementType.ENCOUNTERCHOICE_2021_POLICE_PROTECTION_3_1: return "GOOGLE_PLAY_ACHIEVEMENT_ID_43";
      case AchievementType.ENCOUNTER_2023_MAFIA_SUPPORT: return "GOOGLE_PLAY_ACHIEVEMENT_ID_44";
      case AchievementType.ENCOUNTER_2005_ROBBERY_SUCCESS: return "GOOGLE_PLAY_ACHIEVEMENT_ID_45";
      case AchievementType.ENCOUNTER_3005_SHOP_1_4_END: return "GOOGLE_PLAY_ACHIEVEMENT_ID_46";
      case AchievementType.ENCOUNTERCHOICE_3049_SHOP_2_4_END_1_3: return "GOOGLE_PLAY_ACHIEVEMENT_ID_47";
      case AchievementType.ENCOUNTER_3015_SHOP_3_2: return "GOOGLE_PLAY_ACHIEVEMENT_ID_48";
      case AchievementType.ENCOUNTERCHOICE_3093_SHOP_4_3_2_4: return "GOOGLE_PLAY_ACHIEVEMENT_ID_49";
      case AchievementType.ENCOUNTER_2036_QUEST_3_2_SUCCESS: return "GOOGLE_PLAY_ACHIEVEMENT_ID_50";
      case AchievementType.ENCOUNTER_1003_WELCOME_RAPPER: return "GOOGLE_PLAY_ACHIEVEMENT_ID_51";
      default:
        Debug.LogError("Don't know the GooglePlayGamesId for AchievementType " + achievementType.ToString());
        return "";
    }
  }
}
