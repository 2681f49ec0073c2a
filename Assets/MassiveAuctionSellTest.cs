/*
 * Runs a batch simulation of sell auctions at startup when go is set, and logs statistics to the
 * Unity console. For each fame level at or above the one sell auctions need, it generates
 * numberOfIterations new auction items and builds a buyer customer for each. It then simulates
 * bidding from the starting bid past the buyer's maximum bid. The price earned, as a percentage of
 * the item's FinalPrice, is sorted into six ranges. Each level ends with a labelled report and a
 * second log of the same figures as bare values, and the total run time is logged at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MassiveAuctionSellTest : MonoBehaviour
{
    /// <summary>
    /// Auctions per fame level; through the loop counter i it is the denominator of every average
    /// and share in the reports.
    /// </summary>
    public int numberOfIterations = 1000;
    public DifficultyLevel DIFFICULTY_LEVEL = DifficultyLevel.NORMAL;
    /// <summary>
    /// Five upper bounds, in percent of FinalPrice, that split sales into six ranges; each bound is
    /// inclusive and anything above the last goes to the extra high range. They are compared in
    /// order, so a bound lower than an earlier one leaves its range unreachable.
    /// </summary>
    public int PERCENTAGE_PRICE_PER_ITEM_EXTRA_LOW_THRESHOLD = 90;
    public int PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD = 110;
    public int PERCENTAGE_PRICE_PER_ITEM_MID_THRESHOLD = 130;
    public int PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD = 150;
    public int PERCENTAGE_PRICE_PER_ITEM_EXTRA_HIGH_THRESHOLD = 170;
    /// <summary>
    /// Auctions with this many bids or fewer count as low-bid occurrences.
    /// </summary>
    public int LOW_NUMBER_OF_BID_THRESHOLD = 5;
    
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
            // Only fame levels at or above the one sell auctions require are simulated.
            if (fameLevel >= AuctionTypeMethods.GetFameLevelNeededByAuctionType(AuctionType.SELL))
            {
                // Collects the unlabelled figures for this fame level only, since it is recreated
                // for each level.
                string totalTestDebugText = "";
                int totalNumberOfBids = 0;
                int numberOfLowNumberOfBids = 0;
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

                long totalPricePaid = 0;
                long totalFinalPrice = 0;

                int numberOfExtraLowPricePerItem = 0;
                int numberOfLowPricePerItem = 0;
                int numberOfLowMidPricePerItem = 0;
                int numberOfMidHighPricePerItem = 0;
                int numberOfHighPricePerItem = 0;
                int numberOfExtraHighPricePerItem = 0;

                // Declared outside the loop so that afterwards it equals numberOfIterations and
                // serves as the sale count.
                int i;
                for (i = 0; i < numberOfIterations; i++)
                {
                    // Genero un item (e passo null come customer perch generici e automatici)
                    Item newAuctionItem = ItemGeneratorService.GenerateNewAuctionItem(fameLevel, AuctionType.SELL);

                    // A null item throws out of Start, ending the whole run: no later fame level
                    // is simulated and the total time is not logged.
                    if (newAuctionItem == null)
                    {
                        throw new UnityException("Porcoddue test con un item null!");
                    }

                    // Salvo l'item nell'inventario
                    InventoryItem auctionItem =
                        new InventoryItem(newAuctionItem, 0, 0, true, false, false);

                    // Genero un customer per vendergli l'item di sopra
                    Customer auctionBuyer = CustomerGeneratorService.GenerateAuctionBuyerCustomer(auctionItem, fameLevel, DIFFICULTY_LEVEL, null, 0.0f);

                    // Ceiling of the bidding, from the buyer's estimate and the item's rarity; the
                    // true flag matches the one passed to GetStartingBid, while the buy test
                    // passes false to both.
                    long maximumBid = Auction.GetMaxBid(auctionBuyer.EstimatedPrice, true, auctionItem.Item.FinalRarity);

                    // Calcolo quante offerte dovrebbe esserci per l'asta.
                    // Visto che in reale funziona cos, per pi chiarezza diciamo che l'user corrente propone 0 per cui l'asta parte dai 2cr
                    long startingBid = Auction.GetStartingBid(auctionBuyer.InventoryItem.Item.FinalPrice, true);


                    // pricePaid = startingBid
                    // totalBids = 1
                    // Parto dal primo bid che  quello di reserve/starting bid, poi incremento finch non sfonda il maximumBid
                    // In pratica simulo le offerte per calcolare il numero di offerte prima di arrivare al maximumBid
                    int evaluatedTotalBids = 1; // Parto da 1 perch il primo bid  iniziato


                    // Trace: if startingBid already exceeds maximumBid the result is 1 bid at
                    // startingBid; otherwise the bids step through GetNextBid until the first
                    // value strictly above maximumBid, which becomes the price earned. There is no
                    // extra-step option here.
                    long evaluatedPricePaid = startingBid;

                    
                    // Parto da 1 perch  la prima offerta e finich non  uguale o superiore di %50 ne troppo inferiore nel caso non  considerato
                    // Inoltre ci pensa il giocatore ad avere sufficienti caldarelle per partecipare all'asta.
                    while (evaluatedPricePaid <= maximumBid)
                    {
                        evaluatedTotalBids++;
                        evaluatedPricePaid = Auction.GetNextBid(evaluatedPricePaid);
                    }

                    // Aggiorno il numero totale di offerte per la fine del test per calcolare l'average
                    totalNumberOfBids += evaluatedTotalBids;

                    // Inclusive check, so exactly LOW_NUMBER_OF_BID_THRESHOLD bids still counts as
                    // low.
                    if (evaluatedTotalBids <= LOW_NUMBER_OF_BID_THRESHOLD)
                    {
                        numberOfLowNumberOfBids++;
                    }

                    // Aggiorno l'average del prezzo pagato
                    totalPricePaid += evaluatedPricePaid;
                    // These totals feed averagePercentagePriceEarned, a ratio of sums that weighs
                    // expensive items more than a mean of per-sale percentages.
                    totalFinalPrice += auctionItem.Item.FinalPrice;

                    // Float percentage with no rounding, so a sale at 110.5 percent falls into the
                    // low-mid range with the default 110 and 130 bounds.
                    float percentagePricePerItem = TestUtils.GetPercentage(evaluatedPricePaid, auctionItem.Item.FinalPrice);

                    // First matching bound wins. With the defaults, 90 is extra low, 90.5 is low,
                    // 150 is mid-high and 170.1 is extra high.
                    if (percentagePricePerItem <= PERCENTAGE_PRICE_PER_ITEM_EXTRA_LOW_THRESHOLD)
                    {
                        numberOfExtraLowPricePerItem++;
                    }
                    else if (percentagePricePerItem <= PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD)
                    {
                        numberOfLowPricePerItem++;
                    }
                    else if (percentagePricePerItem <= PERCENTAGE_PRICE_PER_ITEM_MID_THRESHOLD)
                    {
                        numberOfLowMidPricePerItem++;
                    }
                    else if (percentagePricePerItem <= PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD)
                    {
                        numberOfMidHighPricePerItem++;
                    }
                    else if (percentagePricePerItem <= PERCENTAGE_PRICE_PER_ITEM_EXTRA_HIGH_THRESHOLD)
                    {
                        numberOfHighPricePerItem++;
                    } else
                    {
                        numberOfExtraHighPricePerItem++;
                    }
                }

                // Header names only the low and high thresholds; the other three bounds are not
                // printed.
                string debugText = "Generated " + i + " items and sell auctions for progressionLevel " + fameLevel + " (" + (int) fameLevel + "), low threshold " + PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD + 
                    ", high threshold " + PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD + "!\n\n";


                debugText += "averageNumberOfBids " + TestUtils.GetAverage(totalNumberOfBids, i) + "\n";
                debugText += "lowNumberOfBidsOccurrencies " + numberOfLowNumberOfBids + " - ( " + TestUtils.GetPercentageString(numberOfLowNumberOfBids, i) + " )\n\n";

                debugText += "averagePriceEarned " + TestUtils.GetAverage(totalPricePaid, i, true) + "\n";
                // Average FinalPrice of the generated items, shown beside the average earned
                // above.
                debugText += "averageFinalPrice " + TestUtils.GetAverage(totalFinalPrice, i, true) + "\n";
                debugText += "averagePercentagePriceEarned " + TestUtils.GetPercentageString(totalPricePaid, totalFinalPrice) + "\n";

                debugText += "numberOfSalesExtraLowRange " + numberOfExtraLowPricePerItem + " ( " + TestUtils.GetPercentageString(numberOfExtraLowPricePerItem, i) + " )\n";
                debugText += "numberOfSalesLowRange " + numberOfLowPricePerItem + " ( " + TestUtils.GetPercentageString(numberOfLowPricePerItem, i) + " )\n";
                debugText += "numberOfSalesLowMidRange " + numberOfLowMidPricePerItem + " ( " + TestUtils.GetPercentageString(numberOfLowMidPricePerItem, i) + " )\n";
                debugText += "numberOfSalesMidHighRange " + numberOfMidHighPricePerItem + " ( " + TestUtils.GetPercentageString(numberOfMidHighPricePerItem, i) + " )\n";
                debugText += "numberOfSalesHighRange " + numberOfHighPricePerItem + " ( " + TestUtils.GetPercentageString(numberOfHighPricePerItem, i) + " )\n";
                debugText += "numberOfSalesExtraHighRange " + numberOfExtraHighPricePerItem + " ( " + TestUtils.GetPercentageString(numberOfExtraHighPricePerItem, i) + " )\n\n";

                Debug.Log(debugText);

                
                
                // Same figures as the labelled report, in the same order, without labels or raw
                // range counts.
                totalTestDebugText += TestUtils.GetAverage(totalNumberOfBids, i) + "\n";
                totalTestDebugText += TestUtils.GetPercentageString(numberOfLowNumberOfBids, i) + "\n";

                totalTestDebugText += TestUtils.GetAverage(totalPricePaid, i, true) + "\n";
                totalTestDebugText += TestUtils.GetAverage(totalFinalPrice, i, true) + "\n";
                totalTestDebugText += TestUtils.GetPercentageString(totalPricePaid, totalFinalPrice) + "\n";

                totalTestDebugText += TestUtils.GetPercentageString(numberOfExtraLowPricePerItem, i) + "\n";
                totalTestDebugText += TestUtils.GetPercentageString(numberOfLowPricePerItem, i) + "\n";
                totalTestDebugText += TestUtils.GetPercentageString(numberOfLowMidPricePerItem, i) + "\n";
                totalTestDebugText += TestUtils.GetPercentageString(numberOfMidHighPricePerItem, i) + "\n";
                totalTestDebugText += TestUtils.GetPercentageString(numberOfHighPricePerItem, i) + "\n";
                totalTestDebugText += TestUtils.GetPercentageString(numberOfExtraHighPricePerItem, i) + "\n";

                Debug.Log(totalTestDebugText);
            }
        }

        // Elapsed milliseconds across all fame levels, including log building.
        Debug.Log("Total time in ms: " + (Environment.TickCount - totalStartTime));
    }
}
