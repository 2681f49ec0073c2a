/*
 * When go is set, builds one common apparel test item at FINAL_PRICE. For every FameLevel value it
 * generates numberOfIterations seller customers, gives each that item and an estimated price, and
 * counts how often each estimate occurs. It then logs the average estimate, its ratio to the item
 * price, and the frequency table. The total elapsed time is logged at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MassiveCustomerEstimateTest : MonoBehaviour
{

 public bool go;
 public DifficultyLevel DIFFICULTY_LEVEL = DifficultyLevel.NORMAL;
 public int numberOfIterations = 1000;
 public int FINAL_PRICE = 10000;

 private void Start()
 {
  if (!go) return;
  
  // TickCount is in milliseconds, so subtracting this start value at the end gives the run time of
  // all fame levels together.
  var startTime = Environment.TickCount;
  // A single item instance is shared by every customer of every fame level, so all estimates are
  // made against the same price.
  var inventoryItem = TestUtils.GetTestInventoryItem(FINAL_PRICE, Rarity.COMMON, 0, 0, false, false, false, ItemCategory.APPAREL);
  
  foreach (FameLevel customerLevel in Enum.GetValues(typeof(FameLevel)))
  {
   GenerateCustomer(numberOfIterations, customerLevel, inventoryItem, DIFFICULTY_LEVEL);
  }
  
  Debug.Log("Total time in ms: " + (Environment.TickCount - startTime));
 }

 private static void GenerateCustomer(int numberOfIterations, FameLevel level, InventoryItem inventoryItem, DifficultyLevel difficultyLevel)
 {
  var counter = 0;
  // Maps each distinct estimate to its number of occurrences. Together with the running sum, it is
  // all LogResults needs.
  var estimatesOccurrencies = new Dictionary<long, int>();
  long sumOfAllEstimatedPrices = 0;
  while (counter < numberOfIterations)
  {
   var customer = CustomerGeneratorService.GenerateNewCustomer(level, difficultyLevel, null, 0, false, CustomerType.SELLER);
   // The item is attached before the estimate step, so the customer carries this item when its
   // estimate is assigned.
   customer.InventoryItem = inventoryItem;
   CustomerGeneratorService.AssignEstimatedPriceOnCustomer(customer, difficultyLevel, 0);
   var estimate = customer.EstimatedPrice;
   if (estimatesOccurrencies.ContainsKey(estimate))
   {
    estimatesOccurrencies[estimate] = estimatesOccurrencies[estimate] + 1;
   }
   else
   {
    estimatesOccurrencies[estimate] = 1;
   }

   sumOfAllEstimatedPrices += estimate;
   counter++;
  }

  LogResults(numberOfIterations, estimatesOccurrencies, sumOfAllEstimatedPrices, level, inventoryItem.Item.FinalPrice);
 }

 private static void LogResults(int numberOfIterations, IReadOnlyDictionary<long, int> estimatesOccurrencies,
  long sumOfAllEstimatedPrices, FameLevel level, long finalPrice)
 {
  // Most frequent estimates are listed first; estimates with equal counts keep no defined order
  // here.
  var estimatesOccurrenciesOrdered = estimatesOccurrencies.OrderByDescending(entry => entry.Value);
  var log = $"Generated {numberOfIterations} customer estimates for level {level} ({(int)level}) and item price {finalPrice}!\n";
  // The denominator is finalPrice × numberOfIterations, so this compares the average estimate with
  // the item price. With the defaults, 1000 estimates at 10000 give a denominator of 10,000,000.
  log += $"Average estimate is {TestUtils.GetAverageString(sumOfAllEstimatedPrices, numberOfIterations, true)} ({TestUtils.GetPercentageString(sumOfAllEstimatedPrices, finalPrice * numberOfIterations)})!\n\n";
  
  foreach (var estimateOccurrency in estimatesOccurrenciesOrdered)
  {
   log += $"CustomerEstimate {estimateOccurrency.Key} occurred {estimateOccurrency.Value} times ({TestUtils.GetPercentageString(estimateOccurrency.Value, numberOfIterations)})\n";
  }

  Debug.Log(log);
 }
}
