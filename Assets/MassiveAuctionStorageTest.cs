/*
 * Runs a batch simulation of storage auctions at startup when go is set, and logs statistics to
 * the Unity console. Each simulated auction is a lot: NewspaperGeneratorService gives the item
 * count, and one seller customer is generated per item. A single bidding run follows, with the
 * starting bid based on the lot's summed FinalPrice and the maximum bid on the summed customer
 * estimates. The lot price is then shared out over its items in proportion to their FinalPrice for
 * the per-rarity tallies. Bid counts, paid prices, percentages and price ranges are kept per lot.
 * Each qualifying fame level ends with a labelled report and an unlabelled one, and the run is
 * timed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MassiveAuctionStorageTest : MonoBehaviour
{
    /// <summary>
    /// Lots per fame level; the loop counter i is the denominator for per-lot averages and shares,
    /// while rarity shares divide by numberOfItems instead.
    /// </summary>
    public int numberOfIterations = 1000;
    public DifficultyLevel DIFFICULTY_LEVEL = DifficultyLevel.NORMAL;
    /// <summary>
    /// Percent of the lot's summed FinalPrice: at or below the low value counts as below threshold,
    /// at or above the high value as high, otherwise between.
    /// </summary>
    public int PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD = 90;
    public int PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD = 110;
    /// <summary>
    /// When false, each lot takes one more bid step past the first bid above the maximum, raising
    /// both bid count and price paid.
    /// </summary>
    public bool CONSIDER_MAX_BID = true;
    public int LOW_NUMBER_OF_BID_THRESHOLD = 3;

    /// <summary>
    /// Start returns at once unless this is set.
    /// </summary>
    public bool go = false;

    private void Start()
    {
        if (!this.go)
        {
            return;
        }
        
        // Millisecond tick count used for the total elapsed time logged at the end.
        int totalStartTime = Environment.TickCount;

        foreach (FameLevel fameLevel in Enum.GetValues(typeof(FameLevel)))
        {
            // Only fame levels at or above the one storage auctions require are simulated.
            if (fameLevel >= AuctionTypeMethods.GetFameLevelNeededByAuctionType(AuctionType.STORAGE))
            {
                // Total items across all lots of this fame level, used as the denominator of the
                // rarity shares.
                int numberOfItems = 0;
                int totalNumberOfBids = 0;
                int numberOfLowNumberOfBids = 0;
                
                // Strict comparisons keep the first lot that reaches each extreme; the text
                // records its bids, prices and summed FinalPrice.
                int lowestNumberOfBids = int.MaxValue;
                string lowestNumberOfBidsDebugText = "";
                int highestNumberOfBids = 0;
                string highestNumberOfBidsDebugText = "";
                
                // Preset to zero for every rarity and price range, so increments never hit a
                // missing key and the reports list every entry.
                Dictionary<Rarity, int> numberOfItemsResumePerRarity = new Dictionary<Rarity, int>();
                Dictionary<Rarity, long> totalAuctionPricePaidPerItemForRarity = new Dictionary<Rarity, long>();
                foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
                {
                    numberOfItemsResumePerRarity[rarity] = 0;
                    totalAuctionPricePaidPerItemForRarity[rarity] = 0;
                }

                Dictionary<PriceRange, int> pricePaidResume = new Dictionary<PriceRange, int>();
                foreach (PriceRange priceRange in Enum.GetValues(typeof(PriceRange)))
                {
                    pricePaidResume[priceRange] = 0;
                }

                long minimumPricePaid = long.MaxValue;
                long maximumPricePaid = 0;
                
                long totalPricePaid = 0;
                long totalFinalPrice = 0;

                // Sums over lots at or below the low threshold only; their ratio is that group's
                // aggregate percentage.
                long totalPricePaidOfPercentagePricePerItemBelowThreshold = 0;
                long totalPricePerItem = 0;
                int numberOfPercentagePricePerItemBelowThreshold = 0;

                int numberOfExtraHighPricePerItem = 0;
                int numberOfHighPricePerItem = 0;
                int numberOfWellPricePerItem = 0;

                // Per-lot percentage extremes with the lot's details; the minimum starts at
                // int.MaxValue so the first lot sets it.
                long minimumPricePerItem = int.MaxValue;
                string minimumPricePerItemDebugText = "";
                int maximumPricePerItem = 0;
                string maximumPricePerItemDebugText = "";

                // Declared outside the loop so that afterwards it equals numberOfIterations and
                // serves as the lot count.
                int i;
                for (i = 0; i < numberOfIterations; i++)
                {
                    // Calcolo quanti item ci sono in asta per il giro dell'AuctionHouse
                    int itemsNumber = NewspaperGeneratorService.GenerateItemsNumberForAuction(AuctionType.STORAGE);
                    // Each lot adds its item count here, so rarity shares are computed per item
                    // rather than per lot.
                    numberOfItems += itemsNumber;

                    // Genero tutte le customer in virt degli item da vendere
                    List<Customer> auctionCustomers = CustomerGeneratorService.GenerateAuctionSellerCustomers(itemsNumber, AuctionType.STORAGE, fameLevel, DIFFICULTY_LEVEL, null, 0, 0.0f);

                    // Calcolo l'average fra il prezzo degli item e la stima del prezzo del compratore (valore base da cui poi parte l'incertezza del giocatore)
                    long averageFinalPrice = 0;
                    // Both accumulate totals over the whole lot: two items at 300 and 100 leave
                    // averageFinalPrice at 400, and the estimates add up the same way.
                    long averageEstimatedPrice = 0;
                    foreach (Customer auctionCustomer in auctionCustomers)
                    {
                        averageFinalPrice += auctionCustomer.InventoryItem.Item.FinalPrice;
                        averageEstimatedPrice += auctionCustomer.EstimatedPrice;
                    }
                    
                    // The maximum bid comes from the lot's summed estimates and always uses
                    // Rarity.COMMON, whatever the rarities of the items inside.
                    long maximumBid = Auction.GetMaxBid(averageEstimatedPrice, false, Rarity.COMMON);

                    // Calcolo quante offerte dovrebbe esserci per l'asta.
                    // Visto che in reale funziona cos, per pi chiarezza diciamo che l'user corrente propone 0 per cui l'asta parte dai 2cr
                    long startingBid = Auction.GetStartingBid(averageFinalPrice, false);


                    // pricePaid = startingBid
                    // totalBids = 1
                    // Parto dal primo bid che  quello di reserve/starting bid, poi incremento finch non sfonda il maximumBid
                    // In pratica simulo le offerte per calcolare il numero di offerte prima di arrivare al maximumBid
                    int evaluatedTotalBids = 1; // Parto da 1 perch il primo bid  iniziato


                    // Trace: if startingBid is already above maximumBid the result is 1 bid at
                    // startingBid; otherwise the bids step through GetNextBid to the first value
                    // strictly above maximumBid.
                    long evaluatedPricePaid = startingBid;

                    
                    // Parto da 1 perch  la prima offerta e finich non  uguale o superiore di %50 ne troppo inferiore nel caso non  considerato
                    // Inoltre ci pensa il giocatore ad avere sufficienti caldarelle per partecipare all'asta.
                    while (evaluatedPricePaid <= maximumBid)
                    {
                        evaluatedTotalBids++;
                        evaluatedPricePaid = Auction.GetNextBid(evaluatedPricePaid);
                    }

                    // Applied after the loop, so the extra step starts from a bid already above
                    // maximumBid.
                    if (!CONSIDER_MAX_BID)
                    {
                        // Simulo i calcoli visto che potrebbe essere che il mio player faccia un'offerta che sfora leggermente il maximumBid per cui non va presa quella ma la successiva
                        evaluatedTotalBids += 1;
                        evaluatedPricePaid = Auction.GetNextBid(evaluatedPricePaid);
                    }

                    // Bids are counted once per lot, however many items it holds.
                    totalNumberOfBids += evaluatedTotalBids;

                    if (evaluatedTotalBids < lowestNumberOfBids)
                    {
                        lowestNumberOfBids = evaluatedTotalBids;
                        lowestNumberOfBidsDebugText = "lowestNumberOfBids " + evaluatedTotalBids + " - startingBid " + startingBid + " - maxBid " + maximumBid + " - pricePaid " + evaluatedPricePaid + " - finalPrice " + averageFinalPrice + "\n";
                    }
                    if (evaluatedTotalBids > highestNumberOfBids)
                    {
                        highestNumberOfBids = evaluatedTotalBids;
                        highestNumberOfBidsDebugText = "highestNumberOfBids " + evaluatedTotalBids + " - startingBid " + startingBid + " - maxBid " + maximumBid + " - pricePaid " + evaluatedPricePaid + " - finalPrice " + averageFinalPrice + "\n";
                    }

                    // Inclusive check, so exactly LOW_NUMBER_OF_BID_THRESHOLD bids still counts as
                    // low.
                    if (evaluatedTotalBids <= LOW_NUMBER_OF_BID_THRESHOLD)
                    {
                        numberOfLowNumberOfBids++;
                    }

                    // Every item in the lot is credited with its share of the lot's price, in
                    // proportion to its own price as AuctionStorage.EndAuction splits the winning bid.
                    float factor = (float)evaluatedPricePaid / averageFinalPrice;
                    // Example: a lot of items at 300 and 100 (sum 400) sold for 600 gives factor
                    // 1.5, crediting 450 and 150. Each share is rounded up with Mathf.Ceil, so the
                    // credited shares can total slightly more than the lot price.
                    foreach (Customer auctionCustomer in auctionCustomers)
                    {
                        numberOfItemsResumePerRarity[auctionCustomer.InventoryItem.Item.FinalRarity]++;
                        totalAuctionPricePaidPerItemForRarity[auctionCustomer.InventoryItem.Item.FinalRarity] += Utils.RoundToLong(Mathf.Ceil(factor * auctionCustomer.InventoryItem.Item.FinalPrice));
                    }

                    // Paid price and summed FinalPrice are added once per lot, so
                    // averagePercentagePricePerItem compares lot prices with lot values.
                    totalPricePaid += evaluatedPricePaid;
                    totalFinalPrice += averageFinalPrice;

                    // Ridistribuisco le fasce di prezzo
                    PriceRange priceRange = PriceRangeMethods.GetPriceRange(evaluatedPricePaid);
                    // Price ranges are counted per lot from the lot price, so they sum to i, not
                    // to numberOfItems.
                    pricePaidResume[priceRange] = pricePaidResume[priceRange] + 1;

                    if (evaluatedPricePaid < minimumPricePaid)
                    {
                        minimumPricePaid = evaluatedPricePaid;
                    }
                    if (evaluatedPricePaid > maximumPricePaid)
                    {
                        maximumPricePaid = evaluatedPricePaid;
                    }
                    
                    // Lot price as a percentage of the lot's summed FinalPrice, rounded up: 600 on
                    // a 400 lot gives 150, while 361 on 400 gives 90.25, which rounds to 91.
                    int percentagePricePerItem = Mathf.CeilToInt((evaluatedPricePaid * 100.0f) / averageFinalPrice);

                    if (percentagePricePerItem < minimumPricePerItem)
                    {
                        minimumPricePerItem = percentagePricePerItem;
                        minimumPricePerItemDebugText = "minimumPercentagePerItem " + percentagePricePerItem + " - numberOfBids " + evaluatedTotalBids + " - startingBid " + startingBid + " - maxBid " + maximumBid + " - pricePaid " + evaluatedPricePaid + " - finalPrice " + averageFinalPrice + "\n";
                    }
                    if (percentagePricePerItem > maximumPricePerItem)
                    {
                        maximumPricePerItem = percentagePricePerItem;
                        maximumPricePerItemDebugText = "maximumPercentagePerItem " + percentagePricePerItem + " - numberOfBids " + evaluatedTotalBids + " - startingBid " + startingBid + " - maxBid " + maximumBid + " - pricePaid " + evaluatedPricePaid + " - finalPrice " + averageFinalPrice + "\n";
                    }
                    
                    // Buckets are checked in order, low first, then high, else between; with
                    // 90/110, 110 counts as high and 109 as between.
                    if (percentagePricePerItem <= PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD)
                    {
                        numberOfPercentagePricePerItemBelowThreshold++;
                        
                        totalPricePaidOfPercentagePricePerItemBelowThreshold += evaluatedPricePaid;
                        totalPricePerItem += averageFinalPrice;
                        numberOfExtraHighPricePerItem++;
                    }
                    else if (percentagePricePerItem >= PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD)
                    {
                        numberOfHighPricePerItem++;
                    } else
                    {
                        numberOfWellPricePerItem++;
                    }
                }

                // Labelled report for this fame level, with i, the number of lots, as the
                // denominator for per-lot figures.
                string debugText = "Generated " + i + " storage auctions for progressionLevel " + fameLevel + " (" + (int) fameLevel + "), low threshold " + PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD 
                                   + ", high threshold " + PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD + " and considerMaxBid " + CONSIDER_MAX_BID + "!\n\n";

                debugText += "averageNumberOfBids " + TestUtils.GetAverage(totalNumberOfBids, i) + "\n";
                // Total items over all lots, which differs from i whenever lots hold more or fewer
                // than one item.
                debugText += "generatedItemCount " + numberOfItems + "\n";
                debugText += lowestNumberOfBidsDebugText;
                debugText += highestNumberOfBidsDebugText;
                debugText += "lowNumberOfBidsOccurrencies " + numberOfLowNumberOfBids + " - ( " + TestUtils.GetPercentageString(numberOfLowNumberOfBids, i) + " )\n\n";

                debugText += "minimumPricePaid " + minimumPricePaid + "\n";
                debugText += "maximumPricePaid " + maximumPricePaid + "\n";
                debugText += "averagePricePaid " + TestUtils.GetAverage(totalPricePaid, i, true) + "\n";
                debugText += minimumPricePerItemDebugText;
                debugText += maximumPricePerItemDebugText;
                debugText += "averagePercentagePricePerItem " + TestUtils.GetPercentageString(totalPricePaid, totalFinalPrice) + "\n";
                debugText += "averagePercentagePricePerItemBelowThreshold " + TestUtils.GetPercentageString(totalPricePaidOfPercentagePricePerItemBelowThreshold, totalPricePerItem) + "\n";
                debugText += "percentagePricePerItemBelowLowThresholdOccurrencies " + numberOfPercentagePricePerItemBelowThreshold + " ( " + TestUtils.GetPercentageString(numberOfPercentagePricePerItemBelowThreshold, i) + " )\n";
                debugText += "percentagePricePerItemBetweenThresholdsOccurrencies " + numberOfWellPricePerItem + " ( " + TestUtils.GetPercentageString(numberOfWellPricePerItem, i) + " )\n";
                debugText += "percentagePricePerItemAboveHighThresholdOccurrencies " + numberOfHighPricePerItem + " ( " + TestUtils.GetPercentageString(numberOfHighPricePerItem, i) + " )\n\n";
                
                foreach (KeyValuePair<Rarity, int> entry in numberOfItemsResumePerRarity)
                {
                    // Rarity share is out of all items, and the average price is that rarity's
                    // summed credited shares divided by its item count.
                    debugText += entry.Key + "ItemCount " + entry.Value + " - ( " + TestUtils.GetPercentageString(entry.Value, numberOfItems) + " ) - averagePrice " + TestUtils.GetAverageString(totalAuctionPricePaidPerItemForRarity[entry.Key], entry.Value, true) + "\n";
                }
                debugText += "\n";

                foreach (KeyValuePair<PriceRange, int> entry in pricePaidResume)
                {
                    // Price-range shares are out of lots, not items.
                    debugText += entry.Key + "ItemCount " + entry.Value + " - ( " + TestUtils.GetPercentageString(entry.Value, i) + " )\n";
                }
                debugText += "\n";

                Debug.Log(debugText);
                
                
                // Unlabelled figures in a fixed order. It starts with average bids, item count,
                // low-bid share, then min, max and average paid, the two aggregate percentages and
                // the three bucket shares. It ends with count, item share and average per rarity,
                // then count and share per price range.
                debugText = TestUtils.GetAverage(totalNumberOfBids, i) + "\n";
                debugText += numberOfItems + "\n";
                debugText += TestUtils.GetPercentageString(numberOfLowNumberOfBids, i) + "\n";
                debugText += minimumPricePaid + "\n";
                debugText += maximumPricePaid + "\n";
                debugText += TestUtils.GetAverage(totalPricePaid, i, true) + "\n";
                debugText += TestUtils.GetPercentageString(totalPricePaid, totalFinalPrice) + "\n";
                debugText += TestUtils.GetPercentageString(totalPricePaidOfPercentagePricePerItemBelowThreshold, totalPricePerItem) + "\n";
                debugText += TestUtils.GetPercentageString(numberOfPercentagePricePerItemBelowThreshold, i) + "\n";
                debugText += TestUtils.GetPercentageString(numberOfWellPricePerItem, i) + "\n";
                debugText += TestUtils.GetPercentageString(numberOfHighPricePerItem, i) + "\n";
                foreach (KeyValuePair<Rarity, int> entry in numberOfItemsResumePerRarity)
                {
                    debugText += entry.Value + "\n";
                    debugText += TestUtils.GetPercentageString(entry.Value, numberOfItems) + "\n";
                    debugText += TestUtils.GetAverageString(totalAuctionPricePaidPerItemForRarity[entry.Key], entry.Value, true) + "\n";
                }
                foreach (KeyValuePair<PriceRange, int> entry in pricePaidResume)
                {
                    debugText += entry.Value + "\n";
                    debugText += TestUtils.GetPercentageString(entry.Value, i) + "\n";
                }

                Debug.Log(debugText);
            }
        }

        // Elapsed milliseconds across all fame levels, including building and writing the logs.
        Debug.Log("Total time in ms: " + (Environment.TickCount - totalStartTime));
    }
}
