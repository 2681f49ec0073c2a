/*
 * When go is set and a target encounter ID is given, builds a normal-difficulty test game and
 * adjusts it to the inspector values. These cover cash, base shop, the four skills, reputation,
 * the inventory and its fake, damageable and repairable counts, employees, completed encounters,
 * quests and active effects. It then runs numberOfIterations trials. Each trial generates
 * encounters until the target ID appears or MAX_GENERATIONS_WITHOUT_TESTED_ENCOUNTER attempts
 * pass. The average number of attempts is turned into days with averageDaysPerEncounter. Every
 * encounter ID seen is logged, and a failed trial stops the whole test with a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// ReSharper disable once InconsistentNaming
public class MassiveEncounterGenerationTest : MonoBehaviour
{
 [SerializeField] private bool go = false;
 
 /// <summary>
 /// Minus one means no target was chosen, and Start then stops with an error.
 /// </summary>
 [SerializeField] private int encounterIdToTest = -1;
 [SerializeField] private int numberOfIterations = 100;
 [SerializeField] private float averageDaysPerEncounter = 5.5f;
 
 [SerializeField] private bool generatePriorityEncounters = false;
 
 [SerializeField] private int cash = 10000;
 [SerializeField] private int baseShopId = 1;
 [SerializeField] private int charisma = 1; 
 [SerializeField] private int competence = 1;
 [SerializeField] private int insight = 1;
 [SerializeField] private int luck = 1;
 [SerializeField] private ReputationLevel reputationLevel = ReputationLevel.HONEST;
 
 [SerializeField] private bool homeItem = false;
 [SerializeField] private bool leisureItem = false;
 [SerializeField] private bool apparelItem = false;
 [SerializeField] private bool cultureItem = false;
 [SerializeField] private bool weaponItem = false;
 
 /// <summary>
 /// For these counts, minus one leaves the test game's existing state untouched.
 /// </summary>
 [SerializeField] private int itemsOwned = -1;
 [SerializeField] private int employeeHired = -1;
 [SerializeField] private int fakeItems = -1;
 [SerializeField] private int damageableItems = -1;
 [SerializeField] private int repairableItems = -1;
 [SerializeField] private List<int> completedEncounterIdList = new List<int>();
 [SerializeField] private List<QuestType> activeQuestsList = new List<QuestType>();
 [SerializeField] private List<EncounterEffect> activeEncounterEffects = new List<EncounterEffect>();

 /// <summary>
 /// Caps the attempts within one trial; reaching it ends the whole test.
 /// </summary>
 private const int MAX_GENERATIONS_WITHOUT_TESTED_ENCOUNTER = 1000;

 private void Start()
 {
  if (!go) return;
  if (encounterIdToTest == -1)
  {
   Debug.LogError("Missing Encounter ID to test.");
   return;
  }
  
  var startTime = Environment.TickCount;
  
  var game = TestUtils.GetTestGame(DifficultyLevel.NORMAL);
  // Cash
  if (game.Cash < cash) game.EarnFromItem(cash - game.Cash);
  else if (game.Cash > cash) game.PayForItem(game.Cash - cash);
  // Shop Type
  if (baseShopId != 1) game.Shop.ChangeShop(DatabaseManager.Instance.DataService.GetBaseShop(baseShopId));
  // Charisma
  while (game.Player.GetSkillValue(PlayerSkill.CHARISMA) < charisma) game.Player.IncrementSkillByOne(PlayerSkill.CHARISMA);
  // Competence
  while (game.Player.GetSkillValue(PlayerSkill.COMPETENCE) < competence) game.Player.IncrementSkillByOne(PlayerSkill.COMPETENCE);
  // Insight
  while (game.Player.GetSkillValue(PlayerSkill.INSIGHT) < insight) game.Player.IncrementSkillByOne(PlayerSkill.INSIGHT);
  // Luck
  while (game.Player.GetSkillValue(PlayerSkill.LUCK) < luck) game.Player.IncrementSkillByOne(PlayerSkill.LUCK);
  // Reputation
  if ((int) game.Player.ReputationLevel < (int) reputationLevel)
  {
   // The change is the gap to the minimum points of the target level, so reputation lands exactly
   // on that minimum whether it was above or below.
   game.Player.ChangeReputation(ReputationLevelMethods.GetMinimumReputationPointsForLevel(reputationLevel) - game.Player.Reputation);
  }
  else if ((int) game.Player.ReputationLevel > (int) reputationLevel)
  {
   game.Player.ChangeReputation(ReputationLevelMethods.GetMinimumReputationPointsForLevel(reputationLevel) - game.Player.Reputation);
  }
  // Shop Inventory
  if (itemsOwned > -1)
  {
   // Missing items are bought at price 100 as common items. Their categories come from
   // GetItemCategory, so the checked categories are used first.
   while (game.Shop.GetItemsForEncounter().Count < itemsOwned)
   {
    var itemType = GetItemCategory();
    game.Buy(TestUtils.GetTestInventoryItem(100, Rarity.COMMON, competence, insight, false, category: itemType), 100);
   }
   while (game.Shop.GetItemsForEncounter().Count > itemsOwned)
   {
    // The count to remove is measured from filled inventory slots, and the loop repeats until the
    // encounter item count reaches itemsOwned.
    game.Shop.RemoveRandomItemForEncounter(game.Shop.NumberOfFilledInventorySlots - itemsOwned, out _);
   }
  }
  // Employees
  if (employeeHired > -1 && game.Shop.NumberOfFilledEmployeeSlots < employeeHired)
  {
   // Employees are only added, never removed, until the filled employee slots reach the target.
   while (game.Shop.NumberOfFilledEmployeeSlots < employeeHired)
   {
    game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployee(true, FameLevel.NOVICE));
   }
  }
  // Fake Items
  if (fakeItems > -1)
  {
   if (game.Shop.GetItemsForEncounter().Count < fakeItems)
   {
    Debug.LogError("Not enough items in inventory for fakeItems " + fakeItems);
   }
   else
   {
    foreach (var inventoryItem in game.Shop.GetItemsForEncounter())
    {
     // The fake count is rechecked before each item, so marking stops as soon as the target is
     // met.
     if (game.Shop.GetItemsForEncounter(fake: true).Count >= fakeItems) break;
     if (!inventoryItem.IdentifiedAsFake)
     {
      // Each marked item is both made fake and flagged as identified, so it counts toward the fake
      // total.
      inventoryItem.Item.Fake = true;
      inventoryItem.IdentifiedAsFake = true;
     }
    }
   }
  }
  // Damageable Items
  if (damageableItems > -1)
  {
   if (game.Shop.GetItemsForEncounter().Count < damageableItems)
   {
    Debug.LogError("Not enough items in inventory for damageableItems " + damageableItems);
   }
   else
   {
    foreach (var inventoryItem in game.Shop.GetItemsForEncounter())
    {
     if (game.Shop.NumberOfDamageableItems >= damageableItems) break;
     if (!inventoryItem.CanBeDamaged)
     {
      // Raising the condition by one makes the item damageable, and the shop count is checked
      // again each pass.
      inventoryItem.ChangeItemCondition(1, competence);
     }
    }
   }
  }
  // Repairable Items
  if (repairableItems > -1)
  {
   if (game.Shop.GetItemsForEncounter().Count < repairableItems)
   {
    Debug.LogError("Not enough items in inventory for repairableItems " + repairableItems);
   }
   else
   {
    foreach (var inventoryItem in game.Shop.GetItemsForEncounter())
    {
     if (game.Shop.NumberOfRepairableItems >= repairableItems) break;
     if (!inventoryItem.CanBeRepaired)
     {
      // Lowering the condition by one makes the item repairable.
      inventoryItem.ChangeItemCondition(-1, competence);
     }
    }
   }
  }
  // Encounter 3001 is always marked completed, ahead of the configured IDs.
  game.CompletedEncounters.Add(3001);
  foreach (var encounterId in completedEncounterIdList) // put completed encounters in list
  {
   game.CompletedEncounters.Add(encounterId);
  }
  game.ActiveQuests.AddRange(activeQuestsList);
  game.ActiveEncounterEffects.AddRange(activeEncounterEffects);
  
  Debug.Log("Game: " + game.ToJson());
  TestEncounterGeneration(game);
  Debug.Log("Total time in ms: " + (Environment.TickCount - startTime));
 }

 /// <summary>
 /// Each checked category flag is consumed once and cleared, in the order home, leisure, apparel,
 /// culture, weapon, with apparel after that. With home and weapon checked and three items to buy,
 /// the categories are HOME, WEAPON, then APPAREL. The cleared flags stay cleared on this
 /// component.
 /// </summary>
 private ItemCategory GetItemCategory()
 {
  if (homeItem)
  {
   homeItem = false;
   return ItemCategory.HOME;
  }
  if (leisureItem)
  {
   leisureItem = false;
   return ItemCategory.LEISURE;
  }
  if (apparelItem)
  {
   apparelItem = false;
   return ItemCategory.APPAREL;
  }
  if (cultureItem)
  {
   cultureItem = false;
   return ItemCategory.CULTURE;
  }
  if (weaponItem)
  {
   weaponItem = false;
   return ItemCategory.WEAPON;
  }

  return ItemCategory.APPAREL;
 }

 private void TestEncounterGeneration(Game game)
 {
  // Collects each distinct ID across all trials, in order of first appearance, for the final log.
  var encountersIdsGenerated = new List<int>();
  // Kept as a float so the division below yields a fractional average before rounding.
  float totalGenerationAttempts = 0;
  var counter = 0;

  while (counter < numberOfIterations)
  {
   counter++;
   var generationAttempts = 0;
   var encounterAsapOccurred = false;
   // ASAP IDs are gathered per trial and are reported only when that trial fails.
   var encounterAsapList = new List<int>();
   var testedEncounterFound = false;

   do
   {
    var encounter = generatePriorityEncounters
     ? EncounterGeneratorService.GeneratePriorityEncounter(game)
     : GenerateEncounter(game);
    generationAttempts++;

    if (encounter.Rarity == EncounterRarity.ASAP)
    {
     encounterAsapOccurred = true;
     if (!encounterAsapList.Exists(x => x == encounter.Id)) encounterAsapList.Add(encounter.Id);
    }
    if (!encountersIdsGenerated.Exists(x => x == encounter.Id)) encountersIdsGenerated.Add(encounter.Id);


    // The attempt that produced the target is counted too, so the smallest value is 1 and the
    // other encounters printed below are one fewer.
    if (encounter.Id == encounterIdToTest)
    {
     totalGenerationAttempts += generationAttempts;
     testedEncounterFound = true;
     break;
    }
   } while (generationAttempts < MAX_GENERATIONS_WITHOUT_TESTED_ENCOUNTER);

   // A trial that hits the cap ends the test without computing any average.
   if (!testedEncounterFound)
   {
    Debug.LogWarning("Encounter " + encounterIdToTest + " never occurred in " + MAX_GENERATIONS_WITHOUT_TESTED_ENCOUNTER + " encounter generations.");
    if (encounterAsapOccurred) Debug.LogWarning("ASAP encounter generated: " + GetListString(encounterAsapList));
    Debug.Log("Generaterd encounters list:" + GetListString(encountersIdsGenerated));
    return;
   }
  }

  // For example, 340 attempts over 100 trials average 3.4, which rounds to 3. That gives 3 × 5.5 =
  // 16.5 days and 2 other encounters.
  var averageAttempts = Mathf.RoundToInt(totalGenerationAttempts / numberOfIterations);
  Debug.Log("Encounter " + encounterIdToTest + " occurred after an average of " + (averageAttempts * averageDaysPerEncounter) + " days and " + (averageAttempts - 1) + " other encounters.");
  Debug.Log("Generaterd encounters list:" + GetListString(encountersIdsGenerated));
 }

 private Encounter GenerateEncounter(Game game)
 {
  // The positive roll uses the inspector luck value rather than reading the game player's skill.
  var isPositive = Utils.ProbabilityCheck(PlayerSkillMethods.GetPositiveEncounterProbability(luck));
  return EncounterGeneratorService.GenerateNonPriorityEncounter(game, isPositive);
 }

 private string GetListString(IEnumerable<int> list)
 {
  // Each ID is followed by ". ", so 12 and 15 give "12. 15. ", and an empty list gives "".
  return list.Aggregate("", (current, item) => current + (item + ". "));
 }
}
