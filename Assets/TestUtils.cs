/*
 * Shared helpers for test scripts: era year thresholds, averages and percentages as numbers or
 * strings, and builders for a bare Item, an InventoryItem and a Game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class TestUtils
{
    /// <summary>
    /// Thresholds descend and are meant to be checked from the top; a year of 1900 or later is
    /// modern.
    /// </summary>
    public const int MODERN_ITEM_THRESHOLD = 1900;
    public const int OLD_ITEM_THRESHOLD = 1600;
    public const int RENAISSANCE_ITEM_THRESHOLD = 1300;
    public const int MEDIEVAL_ITEM_THRESHOLD = 1000;

    public static string GetAverageString(long totalSumOfOccurrencies, int totalNumberOfEntries, bool rounded = true)
    {
        float average = GetAverage(totalSumOfOccurrencies, totalNumberOfEntries, rounded);
        // Rounded averages use N0, with no decimals; others use N, with the culture's default
        // decimals.
        return average.ToString(rounded ? "N0" : "N");
    }

    public static float GetAverage(long sumOfValues, int totalNumberOfEntries, bool rounded = false)
    {
        // With no entries, a zero sum averages to 0; a nonzero sum has no average and throws.
        if (totalNumberOfEntries == 0)
        {
            if (sumOfValues != 0)
            {
                throw new UnityException("Average error");
            }

            return 0;
        }

        if (rounded)
        {
            // Mathf.Round sends halves to the even number: a sum of 5 over 2 entries gives 2.5,
            // which becomes 2.
            return Mathf.Round((float)sumOfValues / totalNumberOfEntries);
        }
        else
        {
            return (float)sumOfValues / totalNumberOfEntries;
        }
    }

    public static string GetAverageFromListString<T>(IList<T> values, bool rounded = true)
    {
        float average = GetAverageFromList(values, rounded);
        return average.ToString(rounded ? "N0" : "N");
    }

    public static float GetAverageFromList<T>(IList<T> values, bool rounded = false)
    {
        if (values == null || values.Count == 0)
        {
            return 0;
        }

        long sum = 0;

        // Only List<long> and List<int> are summed; other IList types, arrays included, throw
        // ArgumentException. The cast goes through object because T is not known to be long or
        // int.
        if (values is List<long>)
        {
            foreach(long value in (List<long>)(object)values)
            {
                sum += value;
            }

            return GetAverage(sum, values.Count, rounded);
        }
        else if(values is List<int>)
        {
            foreach (int value in (List<int>)(object)values)
            {
                sum += value;
            }

            return GetAverage(sum, values.Count, rounded);
        }
        else
        {
            throw new System.ArgumentException("GetAverageFromList: Invalid list type " + values.GetType());
        }
    }

    public static string GetPercentageString(long value, long totalValue)
    {
        // Rounds to two decimals: 1 of 3 gives 33.33%. A zero total gives Infinity or NaN rather
        // than an exception, because the division is done in floating point.
        return System.Math.Round(GetPercentage(value, totalValue), 2).ToString() + "%";
    }

    public static float GetPercentage(long value, long totalValue)
    {
        return ((float)value / totalValue) * 100f;
    }

    public static Item GetTestItem(long finalPrice, Rarity rarity, ItemCategory category)
    {
        Item item = new Item();
        
        BaseItem baseItem = new BaseItem();
        baseItem.Rarity = rarity;
        baseItem.Category = category;

        item.BaseItem = baseItem;

        // Years span the last 100 years up to now, and the production year is the current year.
        item.BaseItem.YearMax = System.DateTime.Now.Year;
        item.BaseItem.YearMin = System.DateTime.Now.Year - 100;

        item.ProductionYear = System.DateTime.Now.Year;

        // A finalPrice of 0 leaves ForcedPrice unset.
        if (finalPrice != 0)
        {
            item.ForcedPrice = finalPrice;
        }

        return item;
    }

    public static InventoryItem GetTestInventoryItem(long finalPrice, Rarity rarity, int playerCompetence, int playerInsight, bool isAuction, bool forceExpertEstimate = false, bool forceFakeIdentified = false, ItemCategory category = ItemCategory.APPAREL)
    {
        return new InventoryItem(GetTestItem(finalPrice, rarity, category), playerCompetence, playerInsight, isAuction, forceExpertEstimate, forceFakeIdentified);
    }

    public static Game GetTestGame(DifficultyLevel difficultyLevel, bool assignStartingItems = false, int avatarId = 1)
    {
        Avatar avatar = DatabaseManager.Instance.DataService.GetAvatar(avatarId);

        // The player's stats are copied from the avatar looked up by avatarId.
        Player player = new Player("testPlayer",
            avatar.Charisma, avatar.Competence, avatar.Insight, avatar.Luck, avatar.Reputation, avatar.Id);
        Shop shop = new Shop(DatabaseManager.Instance.DataService.GetStartingShop());
        Game game = new Game(player, shop, difficultyLevel);

        if (assignStartingItems)
        {
            game.AssignStartingItems();
        }

        return game;
    }
}
