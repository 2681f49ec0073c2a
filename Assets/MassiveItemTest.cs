/*
 * When go is set, generates numberOfIterations items for each FameLevel and logs statistics about
 * them. For every item it tallies fakes, production-year eras, rarity counts with price sums,
 * price ranges, special features, money tiers, price extremes and base-item occurrences. For every
 * item it also builds a seller customer holding that item and collects that customer's estimated
 * price. Each level writes two logs: a labelled report, then the same figures as bare values, one
 * per line. A final log gives the total run time. PriceRangeMethods maps prices to PriceRange
 * buckets for these tallies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MassiveItemTest : MonoBehaviour
{
    /// <summary>
    /// Start returns at once unless this is ticked before play.
    /// </summary>
    public bool go = false;
    /// <summary>
    /// Items generated per fame level; it is also the denominator of every count percentage.
    /// </summary>
    public int numberOfIterations = 1000;
    /// <summary>
    /// Passed both to customer generation and to the estimated-price assignment.
    /// </summary>
    public DifficultyLevel DIFFICULTY_LEVEL = DifficultyLevel.NORMAL;
    void Start()
    {
        if (!go)
        {
            return;
        }

        // Environment.TickCount counts milliseconds; the difference is logged at the very end as
        // the time spent on all levels.
        int time = Environment.TickCount;

        foreach (FameLevel fameLevel in Enum.GetValues(typeof(FameLevel)))
        {
            // All counters are declared inside the loop, so each fame level starts from zero.
            int counter = 0;
            int counterfeitItemCount = 0;

            int modernItemCount = 0;
            int oldItemCount = 0;
            int renaissanceItemCount = 0;
            int medievalItemCount = 0;
            int ancientItemCount = 0;

            Dictionary<Rarity, int> rarityItemCount = new Dictionary<Rarity, int>();
            Dictionary<Rarity, long> rarityItemPrice = new Dictionary<Rarity, long>();
            // Every Rarity key is pre-filled with zero because the tallies below read through the
            // indexer, which throws KeyNotFoundException on a missing key.
            foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
            {
                rarityItemCount[rarity] = 0;
                rarityItemPrice[rarity] = 0;
            }

            Dictionary<PriceRange, int> priceRangeCount = new Dictionary<PriceRange, int>();
            foreach (PriceRange priceRange in Enum.GetValues(typeof(PriceRange)))
            {
                priceRangeCount[priceRange] = 0;
            }
  
            long minimumPrice = 0;
            string minimumPriceItemDescription = "";
            long maximumPrice = 0;
            string maximumPriceItemDescription = "";
            long sumOfPrices = 0;

            // Keys 0, 1 and 2 count how many of HasPersonality and HasContext are true for an
            // item.
            Dictionary<int, int> specialFeaturesCount = new Dictionary<int, int>()
            {
                { 0, 0 },
                { 1, 0 },
                { 2, 0 }
            };

            // Only tiers 1 to 18 exist here; a tier id outside that range from GetMoneyTierId
            // makes the indexer read throw.
            Dictionary<int, int> moneyTierCount = new Dictionary<int, int>()
            {
                { 1, 0 },
                { 2, 0 },
                { 3, 0 },
                { 4, 0 },
                { 5, 0 },
                { 6, 0 },
                { 7, 0 },
                { 8, 0 },
                { 9, 0 },
                { 10, 0 },
                { 11, 0 },
                { 12, 0 },
                { 13, 0 },
                { 14, 0 },
                { 15, 0 },
                { 16, 0 },
                { 17, 0 },
                { 18, 0 }
            };

            // Keyed by BaseItem.Id and filled on first sight, unlike the pre-filled tallies.
            Dictionary<int, int> itemCount = new Dictionary<int, int>();

            long minimumEstimatedPrice = 0;
            long maximumEstimatedPrice = 0;
            long sumOfEstimatedPrices = 0;

            while (counter < numberOfIterations)
            {
                Item item = ItemGeneratorService.GenerateNewItem(fameLevel, 0);

                // A null item aborts the whole run with an exception rather than being skipped.
                if (item == null)
                {
                    throw new UnityException("Porcoddue test con un item null!");
                }

                counter++;

                if (item.Fake)
                {
                    counterfeitItemCount++;
                }

                // Thresholds are checked from newest to oldest, so the first match wins: year 1750
                // fails 1900 but meets 1600 and counts as old, while year 999 falls through to
                // ancient.
                if (item.ProductionYear >= TestUtils.MODERN_ITEM_THRESHOLD)
                {
                    modernItemCount++;
                }
                else if (item.ProductionYear >= TestUtils.OLD_ITEM_THRESHOLD)
                {
                    oldItemCount++;
                }
                else if (item.ProductionYear >= TestUtils.RENAISSANCE_ITEM_THRESHOLD)
                {
                    renaissanceItemCount++;
                }
                else if (item.ProductionYear >= TestUtils.MEDIEVAL_ITEM_THRESHOLD)
                {
                    medievalItemCount++;
                }
                else
                {
                    ancientItemCount++;
                }

                // Rarity
                rarityItemCount[item.FinalRarity] = rarityItemCount[item.FinalRarity] + 1;
                // Summing prices per rarity lets the report divide by that rarity's count for an
                // average.
                rarityItemPrice[item.FinalRarity] = rarityItemPrice[item.FinalRarity] + item.FinalPrice;

                // PriceRange
                PriceRange priceRange = PriceRangeMethods.GetPriceRange(item.FinalPrice);
                priceRangeCount[priceRange] = priceRangeCount[priceRange] + 1;

                // Special Features
                int specialFeaturesValue = 0;
                // Both flags give 2, either one gives 1, and neither leaves 0.
                if (item.HasPersonality && item.HasContext)
                {
                    specialFeaturesValue = 2;
                }
                else if (item.HasPersonality || item.HasContext)
                {
                    specialFeaturesValue = 1;
                }
                specialFeaturesCount[specialFeaturesValue] = specialFeaturesCount[specialFeaturesValue] + 1;

                // Money tier
                int moneyTierId = AssetBundleManager.GetMoneyTierId(item.FinalPrice);
                moneyTierCount[moneyTierId] = moneyTierCount[moneyTierId] + 1;

                // average price
                sumOfPrices += item.FinalPrice;

                // Zero means no minimum yet, so the first item always sets it; the strict
                // comparison keeps the earlier item's description on ties.
                if (minimumPrice == 0 || item.FinalPrice < minimumPrice)
                {
                    minimumPrice = item.FinalPrice;
                    minimumPriceItemDescription = item.ToString();
                }

                // Starting at zero, any positive price replaces it; ties keep the first item
                // found.
                if (item.FinalPrice > maximumPrice)
                {
                    maximumPrice = item.FinalPrice;
                    maximumPriceItemDescription = item.ToString();
                }

                //  customer estimated price

                Customer customerSeller = CustomerGeneratorService.GenerateNewCustomer(fameLevel, DIFFICULTY_LEVEL, null, 0, false, CustomerType.SELLER);
                // The seller holds the generated item before AssignEstimatedPriceOnCustomer fills
                // EstimatedPrice.
                customerSeller.InventoryItem = new InventoryItem(item, 0, 0, false, false, false);
                CustomerGeneratorService.AssignEstimatedPriceOnCustomer(customerSeller, DIFFICULTY_LEVEL, 0);

                sumOfEstimatedPrices += customerSeller.EstimatedPrice;

                // Same zero-as-unset rule as the price minimum.
                if (minimumEstimatedPrice == 0 || customerSeller.EstimatedPrice < minimumEstimatedPrice)
                {
                    minimumEstimatedPrice = customerSeller.EstimatedPrice;
                }

                if (customerSeller.EstimatedPrice > maximumEstimatedPrice)
                {
                    maximumEstimatedPrice = customerSeller.EstimatedPrice;
                }

                // Occurrencies
                if (itemCount.ContainsKey(item.BaseItem.Id))
                {
                    itemCount[item.BaseItem.Id] = itemCount[item.BaseItem.Id] + 1;
                }
                else
                {
                    itemCount[item.BaseItem.Id] = 1;
                }
            }

            // The header shows the fame level's name and its numeric value.
            string output = "Generated " + counter + " items for progressionLevel " + fameLevel.ToString() + " (" + ((int)fameLevel).ToString() + ")!\n\n";

            output += "counterfeitItemCount " + counterfeitItemCount + " - ( "
                + TestUtils.GetPercentageString(counterfeitItemCount, numberOfIterations) + ")\n\n";

            output += "modernItemCount " + modernItemCount + " - ( "
                + TestUtils.GetPercentageString(modernItemCount, numberOfIterations) + " )\n";
            output += "oldItemCount " + oldItemCount + " - ( "
                + TestUtils.GetPercentageString(oldItemCount, numberOfIterations) + " )\n";
            output += "renaissanceItemCount " + renaissanceItemCount + " - ( "
                + TestUtils.GetPercentageString(renaissanceItemCount, numberOfIterations) + " )\n";
            output += "medievalItemCount " + medievalItemCount + " - ( "
                + TestUtils.GetPercentageString(medievalItemCount, numberOfIterations) + " )\n";
            output += "ancientItemCount " + ancientItemCount + " - ( "
                + TestUtils.GetPercentageString(ancientItemCount, numberOfIterations) + " )\n\n";

            foreach (KeyValuePair<Rarity, int> entry in rarityItemCount)
            {
                // A rarity with no items reports an average of 0, because GetAverage returns 0
                // when both the sum and the count are zero.
                output += entry.Key.ToString() + "ItemCount " + entry.Value + " - ( " + TestUtils.GetPercentageString(entry.Value, numberOfIterations) + " ) - averagePrice " + TestUtils.GetAverageString(rarityItemPrice[entry.Key], entry.Value) + "\n";
            }

            output += "\n";

            foreach (KeyValuePair<PriceRange, int> entry in priceRangeCount)
            {
                output += entry.Key.ToString() + "ItemCount " + entry.Value + " - ( " + TestUtils.GetPercentageString(entry.Value, numberOfIterations) + " )\n";
            }

            output += "\n";

            foreach (KeyValuePair<int, int> entry in specialFeaturesCount)
            {
                output += entry.Key.ToString() + "SpecialFeaturesItemCount " + entry.Value + " - ( " + TestUtils.GetPercentageString(entry.Value, numberOfIterations) + " )\n";
            }

            output += "\n";

            foreach (KeyValuePair<int, int> entry in moneyTierCount)
            {
                output += entry.Key.ToString() + "MoneyTierCount " + entry.Value + " - ( " + TestUtils.GetPercentageString(entry.Value, numberOfIterations) + " )\n";
            }

            output += "\n";

            output += "minimumPrice " + minimumPrice + "\n";
            output += "minimumPriceItemDescription " + minimumPriceItemDescription + "\n";
            output += "maximumPrice " + maximumPrice + "\n";
            output += "maximumPriceItemDescription " + maximumPriceItemDescription + "\n";
            // Rounded average: a sum of 25000 over 10 items gives 2500.
            output += "averagePrice " + TestUtils.GetAverage(sumOfPrices, counter, true) + "\n";
            output += "levelCash " + FameLevelMethods.GetLevelCash(fameLevel, 100).ToString() + "\n";
            // Average price as a percentage of the level cash: an average of 2500 against 10000
            // shows 25%.
            output += "levelCashVariation " + TestUtils.GetPercentageString(Utils.RoundToLong(TestUtils.GetAverage(sumOfPrices, counter, true)), FameLevelMethods.GetLevelCash(fameLevel, 100)) + "\n";
            output += "customerMinimumEstimatedPrice " + minimumEstimatedPrice + "\n";
            output += "customerMaximumEstimatedPrice " + maximumEstimatedPrice + "\n";
            output += "customerAverageEstimatedPrice " + TestUtils.GetAverage(sumOfEstimatedPrices, counter, true) + "\n";

            // Total estimated prices over total actual prices: 110% means the sellers' estimates
            // ran 10% above the generated prices overall.
            output += "averageDifference " + TestUtils.GetPercentageString(sumOfEstimatedPrices, sumOfPrices) + "\n";

            // Sorts base-item ids by occurrence, highest first; First() needs at least one entry,
            // so a run with zero iterations throws InvalidOperationException here.
            var sortedDictionaryByOccurrency = itemCount.OrderByDescending(entry => entry.Value)
                .ToDictionary(t => t.Key, t => t.Value);

            output += "highestOccurrencyItem " + TextService.GetLabelAndValue(sortedDictionaryByOccurrency.First().Key.ToString(), sortedDictionaryByOccurrency.First().Value.ToString()) + "\n";
            output += "occurrenciesPerItem " + Utils.DictionaryToString(sortedDictionaryByOccurrency) + "\n";

            Debug.Log(output);

            // The second log repeats most figures without labels. It leaves out the money tiers,
            // the item descriptions and the full occurrence list, and formats prices with N0 group
            // separators.
            output = counterfeitItemCount + "\n";
            output += TestUtils.GetPercentageString(counterfeitItemCount, numberOfIterations) + "\n";

            output += modernItemCount + "\n";
            output += TestUtils.GetPercentageString(modernItemCount, numberOfIterations) + "\n";

            output += oldItemCount + "\n";
            output += TestUtils.GetPercentageString(oldItemCount, numberOfIterations) + "\n";

            output += renaissanceItemCount + "\n";
            output += TestUtils.GetPercentageString(renaissanceItemCount, numberOfIterations) + "\n";

            output += medievalItemCount + "\n";
            output += TestUtils.GetPercentageString(medievalItemCount, numberOfIterations) + "\n";

            output += ancientItemCount + "\n";
            output += TestUtils.GetPercentageString(ancientItemCount, numberOfIterations) + "\n";

            foreach (KeyValuePair<Rarity, int> entry in rarityItemCount)
            {
                output += entry.Value + "\n";
                output += TestUtils.GetPercentageString(entry.Value, numberOfIterations) + "\n";
                output += TestUtils.GetAverageString(rarityItemPrice[entry.Key], entry.Value) + "\n";
            }

            foreach (KeyValuePair<PriceRange, int> entry in priceRangeCount)
            {
                output += entry.Value + "\n";
                output += TestUtils.GetPercentageString(entry.Value, numberOfIterations) + "\n";
            }

            foreach (KeyValuePair<int, int> entry in specialFeaturesCount)
            {
                output += entry.Value + "\n";
                output += TestUtils.GetPercentageString(entry.Value, numberOfIterations) + "\n";
            }

            output += minimumPrice.ToString("N0") + "\n";
            output += maximumPrice.ToString("N0") + "\n";
            output += TestUtils.GetAverageString(sumOfPrices, counter) + "\n";
            output += FameLevelMethods.GetLevelCash(fameLevel, 100).ToString() + "\n";
            output += TestUtils.GetPercentageString(Utils.RoundToLong(TestUtils.GetAverage(sumOfPrices, counter, true)), FameLevelMethods.GetLevelCash(fameLevel, 100)) + "\n";

            output += minimumEstimatedPrice.ToString("N0") + "\n";
            output += maximumEstimatedPrice.ToString("N0") + "\n";
            output += TestUtils.GetAverageString(sumOfEstimatedPrices, counter) + "\n";
            output += TestUtils.GetPercentageString(sumOfEstimatedPrices, sumOfPrices) + "\n";
            output += sortedDictionaryByOccurrency.First().Key + "\n";
            output += sortedDictionaryByOccurrency.First().Value + "\n";

            Debug.Log(output);
        }

        // Measured across all fame levels together.
        Debug.Log("Total time in ms: " + (Environment.TickCount - time));
    }
}
/// <summary>
/// Extension helpers that give each PriceRange its upper price bound and find the bucket for a
/// price.
/// </summary>
public static class PriceRangeMethods
{
    /// <summary>
    /// Returns the inclusive upper bound of the bucket. PORCODDUE_MILLION maps to long.MaxValue, so
    /// it holds any price; an unlisted value logs an error and returns 0.
    /// </summary>
    public static long GetThresholdValue(this PriceRange priceRange)
    {
        switch (priceRange)
        {
            case PriceRange.ONE_THOUSAND:
                return 1000;
            case PriceRange.FIVE_THOUSAND:
                return 5000;
            case PriceRange.TEN_THOUSAND:
                return 10000;
            case PriceRange.FIFTY_THOUSAND:
                return 50000;
            case PriceRange.ONE_HUNDRED_THOUSAND:
                return 100000;
            case PriceRange.FIVE_HUNDRED_THOUSAND:
                return 500000;
            case PriceRange.ONE_MILLION:
                return 1000000;
            case PriceRange.FIVE_MILLION:
                return 5000000;
            case PriceRange.TEN_MILLION:
                return 10000000;
            case PriceRange.FIFTY_MILLION:
                return 50000000;
            case PriceRange.PORCODDUE_MILLION:
                return long.MaxValue;
            default:
                Debug.LogError("GetThresholdValue of an unknown PriceRange " + priceRange);
                return 0;
        }
    }

    public static PriceRange GetPriceRange(long itemPrice)
    {
        // Casts each index from 0 to count minus 1 to PriceRange and returns the first whose bound
        // is at least the price. For example, 1000 lands in ONE_THOUSAND, 1001 in FIVE_THOUSAND,
        // and a negative price in the bucket at index 0.
        for (int i = 0; i < Enum.GetValues(typeof(PriceRange)).Length; i++)
        {
            if (itemPrice <= GetThresholdValue((PriceRange)i))
            {
                return (PriceRange)i;
            }
        }

        // Reached only when no bound matched; it logs an error and falls back to the top bucket.
        Debug.LogError("GetPriceRange could not get PriceRange for price " + itemPrice);

        return PriceRange.PORCODDUE_MILLION;
    }
}
