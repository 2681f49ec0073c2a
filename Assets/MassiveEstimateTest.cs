/*
 * Repeatedly builds test inventory items with a fixed final price, rarity, competence and auction
 * or expert flags, and counts how often each EstimatedPrice value appears. Start runs the loop
 * when go is set, and LogResults prints the estimates from most to least frequent with their share
 * of all iterations.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MassiveEstimateTest : MonoBehaviour {

    /// <summary>
    /// Start does nothing unless this is set in the inspector.
    /// </summary>
    public bool go;
    public int numberOfIterations = 1000;
    public int FINAL_PRICE = 10000;
    public Rarity RARITY;
    public int COMPETENCE = 12;
    public bool IS_AUCTION;
    public bool IS_EXPERT;

    /** Checks if, with the given test parameters, the generation of Estimates follows the percentages reglement. */
    private void Start() {
        if (!go) { return; }

        int start = System.Environment.TickCount;

        // TEST EXECUTION.
        int i = 0;
        // Keys are the distinct estimated prices, and values are how many iterations produced each
        // one.
        Dictionary<long, int> estimatesOccurrencies = new Dictionary<long, int>();
        // Iteration.
        for (; i < numberOfIterations; i++) {
            // A new item is built on every pass with insight fixed at 0, so the spread of
            // estimates comes only from the generation itself, with the inputs held constant.
            long estimate = TestUtils.GetTestInventoryItem(FINAL_PRICE, RARITY, COMPETENCE, 0, IS_AUCTION, IS_EXPERT).EstimatedPrice;
            if (estimatesOccurrencies.ContainsKey(estimate)) {
                // A repeated estimate adds 1 to its count, while a new estimate starts at 1.
                estimatesOccurrencies[estimate] += 1;
            } else {
                estimatesOccurrencies[estimate] = 1;
            }
        }

        // TEST RESULTS.
        LogResults(numberOfIterations, estimatesOccurrencies, FINAL_PRICE, RARITY, COMPETENCE, IS_EXPERT, IS_AUCTION);

        // Reports the elapsed milliseconds of the loop and the logging together.
        Debug.Log("Total time in ms: " + (System.Environment.TickCount - start));
    }

    /** Calculates percentages and logs the results to console. */
    private static void LogResults(int numberOfIterations, Dictionary<long, int> estimatesOccurrencies, long finalPrice, Rarity rarity, int competence, bool isExpert, bool isAuction) {
        // Order results.
        var orderedEstimatesOccurrencies = from entry in estimatesOccurrencies orderby entry.Value descending select entry;
        // Log.
        string logText = "Generated " + numberOfIterations + " estimates for item price " + finalPrice + " with rarity " + rarity + "!\n"
            + (isExpert == true ? "IsExpert = " + isExpert + ", ignoring Competence and IsAuction" : "Competence = " + competence + " + IsAuction = " + isAuction + ", ignoring IsExpert") + "\n\n";
        // Estimates appear from most to least frequent, with each percentage taken over
        // numberOfIterations.
        foreach (KeyValuePair<long, int> estimateOccurrency in orderedEstimatesOccurrencies) {
            long estimate = estimateOccurrency.Key;
            int numberOfOccurrencies = estimateOccurrency.Value;
            logText += "Estimate " + estimate + " occurred " + numberOfOccurrencies + " times (" + TestUtils.GetPercentageString(numberOfOccurrencies, numberOfIterations) + ")\n";
        }
        Debug.Log(logText);
    }
}
