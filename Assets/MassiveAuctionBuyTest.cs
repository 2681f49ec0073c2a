/*
 * Runs a batch simulation of buy auctions at startup when go is set, and writes the statistics to
 * the Unity console. For every fame level at or above the one buy auctions need, it generates
 * numberOfIterations seller customers. For each one it simulates bidding from the starting bid up
 * past the maximum bid. It then accumulates bid counts, prices paid, price-to-value percentages
 * and per-rarity and per-price-range tallies. Each fame level ends with two logs: a labelled
 * report, and the same figures as bare values one per line. Competence starts at
 * STARTING_COMPETENCE and rises by one per simulated fame level, and the whole run is timed with
 * Environment.TickCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MassiveAuctionBuyTest : MonoBehaviour
{
    /// <summary>
    /// Auctions simulated per fame level; through the loop counter i it is also the divisor for
    /// every average and occurrence share in the reports.
    /// </summary>
    public int numberOfIterations = 1000;
    public DifficultyLevel DIFFICULTY_LEVEL = DifficultyLevel.NORMAL;
    public int STARTING_COMPETENCE = 1;
    /// <summary>
    /// Percent of the item's FinalPrice at or below which a paid price counts as below the low
    /// threshold; values at or above the high threshold count as high, and anything strictly
    /// between the two counts as well priced.
    /// </summary>
    public int PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD = 90;
    public int PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD = 110;
    /// <summary>
    /// When false, every simulated auction takes one extra bid step past the first bid above the
    /// maximum bid, raising both its bid count and its price paid.
    /// </summary>
    public bool CONSIDER_MAX_BID = true;
    /// <summary>
    /// Auctions needing this many bids or fewer count as low-bid occurrences; the check is
    /// inclusive.
    /// </summary>
    public int LOW_NUMBER_OF_BID_THRESHOLD = 3;

    /// <summary>
    /// Start returns at once unless this is set; it is read only once, at startup.
    /// </summary>
    public bool go = false;

    private void Start()
    {
        if (!this.go)
        {
            return;
        }

        // Working copy of the inspector value, raised after each simulated fame level, so the
        // third qualifying level runs with STARTING_COMPETENCE + 2.
        int localCompetence = STARTING_COMPETENCE;
        // Millisecond tick count used for the total elapsed time logged at the end.
        int totalStartTime = Environment.TickCount;
        foreach (FameLevel fameLevel in Enum.GetValues(typeof(FameLevel)))
        {
            // Fame levels below the one buy auctions need are skipped.
            if (fameLevel >= AuctionTypeMethods.GetFameLevelNeededByAuctionType(AuctionType.BUY))
            {
                int numberOfItemsWithEstimatedPrice = 0;
                int totalNumberOfBids = 0;
                int numberOfLowNumberOfBids = 0;
                // Starts at int.MaxValue so the first auction replaces it; the debug text beside
                // it keeps the details of whichever auction set the current extreme.
                int lowestNumberOfBids = int.MaxValue;
                string lowestNumberOfBidsDebugText = "";
                int highestNumberOfBids = 0;
                string highestNumberOfBidsDebugText = "";

                // Every rarity and price range is preset to zero, so the increments below never
                // hit a missing key and the reports list all of them, including those with no
                // auctions.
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

                // Extremes of the paid price, seeded so the first auction sets both.
                long minimumPricePaid = long.MaxValue;
                long maximumPricePaid = 0;

                long totalPricePaid = 0;
                long totalFinalPrice = 0;

                // Sums of paid price and FinalPrice taken only from auctions at or below the low
                // threshold; their ratio is the aggregate percentage for that group alone.
                long totalPricePerFinalPriceNumber = 0;
                long totalPricePerItem = 0;
                int numberOfPercentagePricePerItemBelowThreshold = 0;

                int numberOfExtraHighPricePerItem = 0;
                int numberOfHighPricePerItem = 0;
                int numberOfWellPricePerItem = 0;

                // Per-item percentage extremes, each with the details of the auction that produced
                // it; the minimum starts at int.MaxValue so the first auction sets it.
                long minimumPricePerItem = int.MaxValue;
                string minimumPricePerItemDebugText = "";
                int maximumPricePerItem = 0;
                string maximumPricePerItemDebugText = "";

                // Declared outside the loop so that, once the loop ends, i equals
                // numberOfIterations and serves as the auction count for averages and shares.
                int i;
                for (i = 0; i < numberOfIterations; i++)
                {
                    // Genero un item (e passo null come customer perch generici e automatici)
                    Customer auctionSeller =
                        CustomerGeneratorService.GenerateAuctionSellerCustomers(1, AuctionType.BUY, fameLevel,
                            DIFFICULTY_LEVEL, null, localCompetence, 0.0f)[0];

                    // Item and price figures all come from the single generated seller: the
                    // estimate count reads the inventory item's EstimatedPrice, while the maximum
                    // bid uses the customer's EstimatedPrice.
                    Item item = auctionSeller.InventoryItem.Item;

                    long estimatedPrice = auctionSeller.InventoryItem.EstimatedPrice;
                    long finalPrice = item.FinalPrice;

                    // Ceiling of the simulated bidding, from the seller's estimate and the item's
                    // rarity; the false flag matches the one passed to GetStartingBid below.
                    long maximumBid = Auction.GetMaxBid(auctionSeller.EstimatedPrice, false, item.FinalRarity);

                    // Calcolo quante offerte dovrebbe esserci per l'asta.
                    // Visto che in reale funziona cos, per pi chiarezza diciamo che l'user corrente propone 0 per cui l'asta parte dai 2cr
                    long startingBid = Auction.GetStartingBid(auctionSeller.InventoryItem.Item.FinalPrice, false);


                    // pricePaid = startingBid
                    // totalBids = 1
                    // Parto dal primo bid che  quello di reserve/starting bid, poi incremento finch non sfonda il maximumBid
                    // In pratica simulo le offerte per calcolare il numero di offerte prima di arrivare al maximumBid
                    int evaluatedTotalBids = 1; // Parto da 1 perch il primo bid  iniziato


                    // Trace: if startingBid is already above maximumBid the loop never runs,
                    // leaving 1 bid at startingBid; if it equals maximumBid one step is taken,
                    // giving 2 bids at GetNextBid(startingBid). Otherwise the result is the first
                    // bid strictly above maximumBid.
                    long evaluatedPricePaid = startingBid;

                    
                    // Parto da 1 perch  la prima offerta e finich non  uguale o superiore di %50 ne troppo inferiore nel caso non  considerato
                    // Inoltre ci pensa il giocatore ad avere sufficienti caldarelle per partecipare all'asta.
                    while (evaluatedPricePaid <= maximumBid)
                    {
                        evaluatedTotalBids++;
                        evaluatedPricePaid = Auction.GetNextBid(evaluatedPricePaid);
                    }

                    // Applied after the loop, so the extra step always starts from a bid that is
                    // already above maximumBid.
                    if (!CONSIDER_MAX_BID)
                    {
                        // Simulo i calcoli visto che potrebbe essere che il mio player faccia un'offerta che sfora leggermente il maximumBid per cui non va presa quella ma la successiva
                        evaluatedTotalBids += 1;
                        evaluatedPricePaid = Auction.GetNextBid(evaluatedPricePaid);
                    }

                    // Counts auctions whose inventory item carries a non-zero estimate; the report
                    // gives this as a share of all auctions.
                    if (estimatedPrice != 0)
                    {
                        numberOfItemsWithEstimatedPrice++;
                    }

                    // Aggiorno il numero totale di offerte per la fine del test per calcolare l'average
                    totalNumberOfBids += evaluatedTotalBids;

                    // Strict comparisons keep the first auction that reaches a new extreme; later
                    // ties do not overwrite the debug text.
                    if (evaluatedTotalBids < lowestNumberOfBids)
                    {
                        lowestNumberOfBids = evaluatedTotalBids;
                        lowestNumberOfBidsDebugText = "lowestNumberOfBids " + evaluatedTotalBids + " - startingBid " + startingBid + " - maxBid " + maximumBid + " - pricePaid " + evaluatedPricePaid + " - finalPrice " + item.FinalPrice + "\n";
                    }
                    if (evaluatedTotalBids > highestNumberOfBids)
                    {
                        highestNumberOfBids = evaluatedTotalBids;
                        highestNumberOfBidsDebugText = "highestNumberOfBids " + evaluatedTotalBids + " - startingBid " + startingBid + " - maxBid " + maximumBid + " - pricePaid " + evaluatedPricePaid + " - finalPrice " + item.FinalPrice + "\n";
                    }

                    if (evaluatedTotalBids <= LOW_NUMBER_OF_BID_THRESHOLD)
                    {
                        numberOfLowNumberOfBids++;
                    }

                    // Tallies use the item's FinalRarity; the summed paid price is later divided
                    // by that rarity's count to give its average price.
                    numberOfItemsResumePerRarity[item.FinalRarity]++;
                    totalAuctionPricePaidPerItemForRarity[item.FinalRarity] += evaluatedPricePaid;

                    totalPricePaid += evaluatedPricePaid;
                    totalFinalPrice += item.FinalPrice;

                    // Ridistribuisco le fasce di prezzo
                    PriceRange priceRange = PriceRangeMethods.GetPriceRange(evaluatedPricePaid);
                    // Each auction adds to exactly one PriceRange, picked from its paid price, so
                    // these counts sum to i.
                    pricePaidResume[priceRange] = pricePaidResume[priceRange] + 1;

                    if (evaluatedPricePaid < minimumPricePaid)
                    {
                        minimumPricePaid = evaluatedPricePaid;
                    }
                    if (evaluatedPricePaid > maximumPricePaid)
                    {
                        maximumPricePaid = evaluatedPricePaid;
                    }

                    // Paid price as a percentage of FinalPrice, rounded up. For example, 450 paid
                    // on a 500 item gives exactly 90, but 451 gives 90.2, which rounds to 91 and
                    // moves the auction from the low bucket to the between bucket with the default
                    // 90/110 thresholds.
                    int percentagePricePerItem = Mathf.CeilToInt((evaluatedPricePaid * 100.0f) / item.FinalPrice);

                    if (percentagePricePerItem < minimumPricePerItem)
                    {
                        minimumPricePerItem = percentagePricePerItem;
                        minimumPricePerItemDebugText = "minimumPercentagePerItem " + percentagePricePerItem + " - numberOfBids " + evaluatedTotalBids + " - startingBid " + startingBid + " - maxBid " + maximumBid + " - pricePaid " + evaluatedPricePaid + " - finalPrice " + item.FinalPrice + "\n";
                    }
                    if (percentagePricePerItem > maximumPricePerItem)
                    {
                        maximumPricePerItem = percentagePricePerItem;
                        maximumPricePerItemDebugText = "maximumPercentagePerItem " + percentagePricePerItem + " - numberOfBids " + evaluatedTotalBids + " - startingBid " + startingBid + " - maxBid " + maximumBid + " - pricePaid " + evaluatedPricePaid + " - finalPrice " + item.FinalPrice + "\n";
                    }

                    // Buckets are checked in order: at or below the low threshold first, then at
                    // or above the high threshold, else between; with 90/110, 110 counts as high
                    // and 109 as between.
                    if (percentagePricePerItem <= PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD)
                    {
                        numberOfPercentagePricePerItemBelowThreshold++;

                        totalPricePerFinalPriceNumber += evaluatedPricePaid;
                        totalPricePerItem += item.FinalPrice;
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

                // Labelled report for this fame level, with i, the number of auctions simulated,
                // as the denominator throughout.
                string debugText = "Generated " + i + " auctions for progressionLevel " + fameLevel + " (" + (int) fameLevel + "), competence " + localCompetence + ", low threshold " + PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD + ", high threshold " + PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD + " and considerMaxBid " + CONSIDER_MAX_BID + "!\n\n";

                debugText += "numberOfEstimatedItem " + numberOfItemsWithEstimatedPrice + " - ( " + TestUtils.GetPercentageString(numberOfItemsWithEstimatedPrice, i) + " )\n";

                debugText += "averageNumberOfBids " + TestUtils.GetAverage(totalNumberOfBids, i) + "\n";
                debugText += lowestNumberOfBidsDebugText;
                debugText += highestNumberOfBidsDebugText;
                debugText += "lowNumberOfBidsOccurrencies " + numberOfLowNumberOfBids + " - ( " + TestUtils.GetPercentageString(numberOfLowNumberOfBids, i) + " )\n\n";

                debugText += "minimumPricePaid " + minimumPricePaid + "\n";
                debugText += "maximumPricePaid " + maximumPricePaid + "\n";
                debugText += "averagePricePaid " + TestUtils.GetAverage(totalPricePaid, i, true) + "\n";
                debugText += minimumPricePerItemDebugText;
                debugText += maximumPricePerItemDebugText;
                // Ratio of total paid to total FinalPrice, which weights costly items more than a
                // mean of per-auction percentages would.
                debugText += "averagePercentagePricePerItem " + TestUtils.GetPercentageString(totalPricePaid, totalFinalPrice) + "\n";
                debugText += "averagePercentagePricePerItemBelowThreshold " + TestUtils.GetPercentageString(totalPricePerFinalPriceNumber, totalPricePerItem) + "\n";
                debugText += "percentagePricePerItemBelowLowThresholdOccurrencies " + numberOfPercentagePricePerItemBelowThreshold + " ( " + TestUtils.GetPercentageString(numberOfPercentagePricePerItemBelowThreshold, i) + " )\n";
                debugText += "percentagePricePerItemBetweenThresholdsOccurrencies " + numberOfWellPricePerItem + " ( " + TestUtils.GetPercentageString(numberOfWellPricePerItem, i) + " )\n";
                debugText += "percentagePricePerItemAboveHighThresholdOccurrencies " + numberOfHighPricePerItem + " ( " + TestUtils.GetPercentageString(numberOfHighPricePerItem, i) + " )\n\n";
                
                foreach (KeyValuePair<Rarity, int> entry in numberOfItemsResumePerRarity)
                {
                    // Rarity share is out of all auctions, and the average price divides that
                    // rarity's summed paid price by its own count.
                    debugText += entry.Key + "ItemCount " + entry.Value + " - ( " + TestUtils.GetPercentageString(entry.Value, i) + " ) - averagePrice " + TestUtils.GetAverageString(totalAuctionPricePaidPerItemForRarity[entry.Key], entry.Value, true) + "\n";
                }
                debugText += "\n";

                foreach (KeyValuePair<PriceRange, int> entry in pricePaidResume)
                {
                    debugText += entry.Key + "ItemCount " + entry.Value + " - ( " + TestUtils.GetPercentageString(entry.Value, i) + " )\n";
                }
                debugText += "\n";
                Debug.Log(debugText);
                
                
                // Second log repeats the figures without labels, one value per line, in a fixed
                // order. It covers estimate share, average bids, low-bid share, then min, max and
                // average paid, then the two aggregate percentages and the three bucket shares. It
                // ends with count, share and average per rarity, then count and share per price
                // range.
                debugText = TestUtils.GetPercentageString(numberOfItemsWithEstimatedPrice, i) + "\n";

                debugText += TestUtils.GetAverage(totalNumberOfBids, i) + "\n";
                debugText += TestUtils.GetPercentageString(numberOfLowNumberOfBids, i) + "\n";
                debugText += minimumPricePaid + "\n";
                debugText += maximumPricePaid + "\n";
                debugText += TestUtils.GetAverage(totalPricePaid, i, true) + "\n";
                debugText += TestUtils.GetPercentageString(totalPricePaid, totalFinalPrice) + "\n";
                debugText += TestUtils.GetPercentageString(totalPricePerFinalPriceNumber, totalPricePerItem) + "\n";
                debugText += TestUtils.GetPercentageString(numberOfPercentagePricePerItemBelowThreshold, i) + "\n";
                debugText += TestUtils.GetPercentageString(numberOfWellPricePerItem, i) + "\n";
                debugText += TestUtils.GetPercentageString(numberOfHighPricePerItem, i) + "\n";
                foreach (KeyValuePair<Rarity, int> entry in numberOfItemsResumePerRarity)
                {
                    debugText += entry.Value + "\n";
                    debugText += TestUtils.GetPercentageString(entry.Value, i) + "\n";
                    debugText += TestUtils.GetAverageString(totalAuctionPricePaidPerItemForRarity[entry.Key], entry.Value, true) + "\n";
                }
                foreach (KeyValuePair<PriceRange, int> entry in pricePaidResume)
                {
                    debugText += entry.Value + "\n";
                    debugText += TestUtils.GetPercentageString(entry.Value, i) + "\n";
                }

                Debug.Log(debugText);
                // Raised only after a qualifying fame level, so skipped levels do not use up a
                // competence step.
                localCompetence++;
            }
        }

        // Elapsed milliseconds across all fame levels, including building and writing the logs.
        Debug.Log("Total time in ms: " + (Environment.TickCount - totalStartTime));
    }
}
