/*
 * When go is set, builds an inventory holding the configured number of rare, epic, legendary and
 * mythic apparel test items. It then simulates numberOfIterations days. Each day draws a queue
 * length from that inventory, the luck points, the advertiser bonus and the encounter modifier,
 * capped by maxQueueSize. For each queued customer it picks a random gender, body and dress and
 * counts each combination, noting every repeat with its day. Finally it logs the average customers
 * per day, all queue lengths, the repeats, the full tally and the elapsed time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MassiveCustomerQueueTest : MonoBehaviour
{
 public bool go;
 public int luckPoints;
 public int advertiserLevel;
 public float activeEncounterEffectQueueModifier;
 public int numberOfRareItemsInInventory = 1;
 public int numberOfEpicItemsInInventory = 0;
 public int numberOfLegendaryItemsInInventory = 0;
 public int numberOfMythicItemsInInventory = 0;
 
 public int numberOfIterations = 1000;
 public int maxQueueSize = 4;

 private void Start()
 {
  if (!go) return;
  
  var startTime = Environment.TickCount;
  var numberOfDays = 0;
  long totalCustomers = 0;
  // Items are added grouped by rarity, rare first, and the list is passed unchanged to every day's
  // queue-length call.
  var inventoryItems = new List<InventoryItem>();
  
  for (int i = 0; i < numberOfRareItemsInInventory; i++)
  {
   var inventoryItem = TestUtils.GetTestInventoryItem(0, Rarity.RARE, 0, 0, false, false, false, ItemCategory.APPAREL);
   inventoryItems.Add(inventoryItem);
  }

  for (int i = 0; i < numberOfEpicItemsInInventory; i++)
  {
   var inventoryItem = TestUtils.GetTestInventoryItem(0, Rarity.EPIC, 0, 0, false, false, false, ItemCategory.APPAREL);
   inventoryItems.Add(inventoryItem);
  }

  for (int i = 0; i < numberOfLegendaryItemsInInventory; i++)
  {
   var inventoryItem = TestUtils.GetTestInventoryItem(0, Rarity.LEGENDARY, 0, 0, false, false, false, ItemCategory.APPAREL);
   inventoryItems.Add(inventoryItem);
  }
  
  for (int i = 0; i < numberOfMythicItemsInInventory; i++)
  {
   var inventoryItem = TestUtils.GetTestInventoryItem(0, Rarity.MYTHIC, 0, 0, false, false, false, ItemCategory.APPAREL);
   inventoryItems.Add(inventoryItem);
  }

  // The luck modifier is only logged; the queue-length call receives the raw luckPoints.
  Debug.Log("Luck modifier = " + PlayerSkillMethods.GetCustomerBonusByLuck(luckPoints));
  // The advertiser bonus is computed once from the level and reused for every simulated day.
  var advertiserCustomerBonus = EmployeeTypeMethods.GetAdvertiserCustomerBonus(advertiserLevel);
  Debug.Log("Advertiser modifier = " + advertiserCustomerBonus);
  
  // A SortedDictionary makes the final dump come out ordered by the combination key.
  var occurrenciesByDress = new SortedDictionary<string, int>();
  // Both logs grow by string concatenation for each day or repeat, with a trailing separator left
  // on the last entry.
  var logQueueLength = "Queue length: ";
  var logDaysBetweenDuplicateDresses = "Dress repeated in days: ";
  for (var day = 1; day <= numberOfIterations; day++)
  {
   var length = CustomerGeneratorService.GenerateCustomersQueueLength(maxQueueSize, inventoryItems, luckPoints, advertiserCustomerBonus, activeEncounterEffectQueueModifier);
   totalCustomers += length;
   // Incremented once per day, so after the loop it equals numberOfIterations and serves as the
   // divisor of the average.
   numberOfDays ++;
   logQueueLength += length + ",";
   for (var queueIndex = 0; queueIndex < length; queueIndex++)
   {
    // The gender comes first because the body choice depends on it, and the dress choice depends
    // on both.
    var gender = Utils.CoinToss() ? Gender.M : Gender.F;
    var body = AssetBundleManager.GetRandomCustomerBodyId(gender);
    var dress = AssetBundleManager.GetRandomCustomerDressId(gender, body);
    var occurrencyKey = gender + "_" + body + "_" + dress;
    if (occurrenciesByDress.ContainsKey(occurrencyKey))
    {
     occurrenciesByDress[occurrencyKey] ++;
     // An entry such as "(12-key-x2)" means that on day 12 this combination reached its second
     // occurrence. First occurrences are not logged here.
     logDaysBetweenDuplicateDresses += $"({day}-{occurrencyKey}-x" + occurrenciesByDress[occurrencyKey] + "), ";
    }
    else
    {
     occurrenciesByDress[occurrencyKey] = 1;
    }
   } 
  }

  Debug.Log($"Generated {numberOfIterations} days with average {TestUtils.GetAverageString(totalCustomers, numberOfDays, false)} customers per day!");
  Debug.Log(logQueueLength);
  Debug.Log(logDaysBetweenDuplicateDresses);
  Debug.Log("All dress occurrencies: " + Utils.DictionaryToString(occurrenciesByDress));
  Debug.Log("Total time in ms: " + (Environment.TickCount - startTime));
 }
}
