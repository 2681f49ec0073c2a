/*
 * When go is set, generates numberOfIterations buyer customers for every FameLevel value at the
 * chosen difficulty. Each customer is generated against a starting shop that optionally holds a
 * bouncer of BOUNCER_LEVEL. It counts how often each Greed value appears and how many customers
 * are impatient, then logs both per level. The total elapsed time is logged at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MassiveCustomerSkillTest : MonoBehaviour
{
 public bool go;
 /// <summary>
 /// Zero means no bouncer is added to the test shop.
 /// </summary>
 public int BOUNCER_LEVEL;
 public int numberOfIterations = 1000;
 public DifficultyLevel DIFFICULTY_LEVEL = DifficultyLevel.NORMAL;

 private void Start()
 {
  if (!go) return;
  
  var startTime = Environment.TickCount;
  
  foreach (FameLevel level in Enum.GetValues(typeof(FameLevel)))
  {
   GenerateCustomer(numberOfIterations, level);
  }
  
  Debug.Log("Total time in ms: " + (Environment.TickCount - startTime));
 }

 private void GenerateCustomer(int numberOfIterations, FameLevel level)
 {
  var counter = 0;
  var npcSkillOccurrencies = new Dictionary<int, int>();
  var impatientCount = 0;
  var patientCount = 0;
  // A fresh starting shop is built per fame level, so the bouncer is added exactly once for each
  // level's batch.
  var playerShop = new Shop(DatabaseManager.Instance.DataService.GetStartingShop());
  if (BOUNCER_LEVEL != 0)
  {
   var bouncer = new Employee
   {
    Type = EmployeeType.BOUNCER,
    Level = BOUNCER_LEVEL
   };
   playerShop.AddEmployee(bouncer);
  }
  while (counter < numberOfIterations)
  {
   // The shop is passed in so any employee it holds, such as the bouncer, is available to customer
   // generation.
   var customer = CustomerGeneratorService.GenerateNewCustomer(level, DIFFICULTY_LEVEL, playerShop, 0, false, CustomerType.BUYER);
   // Despite the dictionary's name, the tallied value is the customer's Greed.
   var skill = customer.Greed;
   if (npcSkillOccurrencies.ContainsKey(skill))
   {
    npcSkillOccurrencies[skill] = npcSkillOccurrencies[skill] + 1;
   }
   else
   {
    npcSkillOccurrencies[skill] = 1;
   }
   // Every customer lands in exactly one of the two counters, so their sum equals
   // numberOfIterations.
   if (customer.Impatient) impatientCount ++;
   else patientCount ++;
   counter++;
  }

  LogResults(level, npcSkillOccurrencies, impatientCount, patientCount);
 }

 private void LogResults(FameLevel fameLevel, IReadOnlyDictionary<int, int> npcSkillOccurrencies, int impatientCount, int patientCount)
 {
  // Greed values are listed in ascending order of the value itself, not by how often they
  // occurred.
  var npcSkillOccurrenciesOrdered = npcSkillOccurrencies.OrderBy(entry => entry.Key);
  var log = $"Generated {numberOfIterations.ToString()} Customers for level {fameLevel.ToString()}, difficulty {DIFFICULTY_LEVEL} and bouncer level {BOUNCER_LEVEL}!\n\n";
  
  foreach (var skillOccurrency in npcSkillOccurrenciesOrdered)
  {
   log += $"Customer Greed {skillOccurrency.Key} occurred {skillOccurrency.Value} times ({TestUtils.GetPercentageString(skillOccurrency.Value, numberOfIterations)})\n";
  }
  
  log += $"Customer Impatient true occurred {impatientCount} times ({TestUtils.GetPercentageString(impatientCount, numberOfIterations)})\n";
  log += $"Customer Impatient false occurred {patientCount} times ({TestUtils.GetPercentageString(patientCount, numberOfIterations)})\n";

  Debug.Log(log);
 }
}
