/*
 * Runs a statistical check of encounter generation when the go flag is set. Start builds a test
 * game and moves its cash, base shop, skills, reputation, inventory, employees, item states,
 * completed encounters, quests and effects toward the inspector values. It then generates
 * numberOfIterations encounters and tallies them by rarity, by positive or negative type and by
 * id. GetItemCategory picks a category for each bought item, GenerateEncounter draws each
 * non-priority encounter, and LogResults prints percentages beside requested versus actual
 * conditions. The setup steps share one game and run in order, so the fake, damageable and
 * repairable steps work on the inventory left by the items-owned step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MassiveEncounterTest : MonoBehaviour {

    /// <summary>
    /// Start returns at once unless this is set, so the component can sit in a scene without
    /// running the test.
    /// </summary>
    public bool go;

    /** Test Conditions Parameters. */
    public int numberOfIterations = 10000;
    public int cash = 10000;
    public int baseShopId = 1;
    public int charisma = 1;
    public int competence = 1;
    public int insight = 1;
    public int luck = 1;
    public ReputationLevel reputationLevel = ReputationLevel.HONEST;

    /// <summary>
    /// At -1 the test game's inventory is left as it is; at zero or more, Start buys or removes
    /// items until the encounter item count matches.
    /// </summary>
    public int itemsOwned = -1;
    /// <summary>
    /// At -1 this step is skipped; otherwise employees are only hired, never removed, so a value
    /// below the starting count is left unmet.
    /// </summary>
    public int employeeHired = -1;
    /// <summary>
    /// These three targets only change items already in the inventory; when the inventory holds
    /// fewer items than the target, an error is logged and nothing is changed.
    /// </summary>
    public int fakeItems = -1;
    public int damageableItems = -1;
    public int repairableItems = -1;
    public List<int> completedEncounterIdList = new List<int>();
    public List<QuestType> activeQuestsList = new List<QuestType>();
    public List<EncounterEffect> activeEncounterEffects = new List<EncounterEffect>();
    // Filter required to spoof items owned.
    public bool homeItem;
    public bool leisureItem;
    public bool apparelItem;
    public bool cultureItem;
    public bool weaponItem;
    // Metchics.
    public bool generatePriorityEncounters;

    /** Checks if, with the given test conditions parameters, the generation of Encounters follows the percentages reglement. */
    private void Start() {
        // Unity calls Start once, so the whole test runs a single time per play session.
        if (!go) { return; }

        // TickCount is in milliseconds, so the difference logged at the end is the wall time of
        // setup, generation and logging.
        int start = System.Environment.TickCount;

        // TEST CONDITON SETUP.
        Game game = TestUtils.GetTestGame(DifficultyLevel.NORMAL, false, 1);
        
        // Set Player Cash.
        if (game.Cash < cash) {
            // Cash is moved by the difference in either direction; for example, 2500 held against
            // a target of 10000 earns 7500.
            game.EarnFromItem(cash - game.Cash);
        } else if (game.Cash > cash) {
            game.PayForItem(game.Cash - cash);
        }

        // Set base shop.
        if (baseShopId != 1) {
            // Id 1 is treated as already in place; any other id replaces the base shop with the
            // one loaded from the database.
            game.Shop.ChangeShop(DatabaseManager.Instance.DataService.GetBaseShop(baseShopId));
        }

        // Set Player charisma and all other stats.
        while (game.Player.GetSkillValue(PlayerSkill.CHARISMA) < charisma) {
            game.Player.IncrementSkillByOne(PlayerSkill.CHARISMA);
        }
        while (game.Player.GetSkillValue(PlayerSkill.COMPETENCE) < competence) {
            game.Player.IncrementSkillByOne(PlayerSkill.COMPETENCE);
        }
        while (game.Player.GetSkillValue(PlayerSkill.INSIGHT) < insight) {
            game.Player.IncrementSkillByOne(PlayerSkill.INSIGHT);
        }
        while (game.Player.GetSkillValue(PlayerSkill.LUCK) < luck) {
            game.Player.IncrementSkillByOne(PlayerSkill.LUCK);
        }

        // Set Player ReputationLevel.
        if (game.Player.ReputationLevel < reputationLevel) {
            // Both branches apply the same delta, which puts Reputation exactly on the minimum
            // points of the requested level; for example, 40 points against a minimum of 100 gives
            // +60, and 150 gives -50.
            game.Player.ChangeReputation(ReputationLevelMethods.GetMinimumReputationPointsForLevel(reputationLevel) - game.Player.Reputation);
        } else if (game.Player.ReputationLevel > reputationLevel) {
            game.Player.ChangeReputation(ReputationLevelMethods.GetMinimumReputationPointsForLevel(reputationLevel) - game.Player.Reputation);
        }

        // Set items owned.
        if (itemsOwned > -1) {
            // Both loops re-read the encounter item count after each change, so they stop as soon
            // as that count equals itemsOwned.
            if (game.Shop.GetItemsForEncounter().Count < itemsOwned) {
                // Add items.
                while (game.Shop.GetItemsForEncounter().Count < itemsOwned) {
                    // Each bought item costs 100 and uses the inspector competence and insight, so
                    // those stats also shape the added items.
                    ItemCategory itemCategory = GetItemCategory();
                    game.Buy(TestUtils.GetTestInventoryItem(100, Rarity.COMMON, competence, insight, false, false, false, itemCategory), 100);
                }
            } else if (game.Shop.GetItemsForEncounter().Count > itemsOwned) {
                // Remove items.
                while (game.Shop.GetItemsForEncounter().Count > itemsOwned) {
                    // Removal repeats until the encounter item count drops to the target; the
                    // discarded out value is not used.
                    game.Shop.RemoveRandomItemForEncounter(game.Shop.NumberOfFilledInventorySlots - itemsOwned, out _);
                }
            }
        }
        // Set employees owned.
        if (employeeHired > -1 && game.Shop.NumberOfFilledEmployeeSlots < employeeHired) {
            while (game.Shop.NumberOfFilledEmployeeSlots < employeeHired) {
                // New employees are generated at NOVICE fame and hired one at a time until the
                // filled slot count reaches the target.
                game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployee(true, FameLevel.NOVICE));
            }
        }
        // Set fake items.
        if (fakeItems > -1) {
            // This step needs at least fakeItems items and can only mark existing ones, which is
            // why itemsOwned should be set first.
            if (game.Shop.GetItemsForEncounter().Count < fakeItems) {
                Debug.LogError("Not enough items in inventory for fakeItems " + fakeItems);
            } else {
                // The fake count is re-read before each item is changed, so items are marked only
                // until the target is reached; items already identified as fake are skipped.
                foreach (InventoryItem inventoryItem in game.Shop.GetItemsForEncounter()) {
                    // Stop when we have enough fake items.
                    if (game.Shop.GetItemsForEncounter(null, null, true).Count >= fakeItems) { break; }
                    // Make fake item.
                    if (!inventoryItem.IdentifiedAsFake) {
                        // Both the item's Fake flag and the inventory item's IdentifiedAsFake flag
                        // are set, so the item counts as fake once it has been identified as fake.
                        inventoryItem.Item.Fake = true;
                        inventoryItem.IdentifiedAsFake = true;
                    }
                }
            }
        }
        // Set damageable items.
        if (damageableItems > -1) {
            // Like the fake step, this step works only on existing items and stops once
            // NumberOfDamageableItems reaches the target.
            if (game.Shop.GetItemsForEncounter().Count < damageableItems) {
                Debug.LogError("Not enough items in inventory for damageableItems " + damageableItems);
            } else {
                foreach (InventoryItem inventoryItem in game.Shop.GetItemsForEncounter()) {
                    // Stop when we have enough damageable items.
                    if (game.Shop.NumberOfDamageableItems >= damageableItems) { break; }
                    // Make damageable item.
                    if (!inventoryItem.CanBeDamaged) {
                        // Raises condition by 1 so the item can be damaged.
                        inventoryItem.ChangeItemCondition(1, competence);
                    }
                }
            }
        }
        // Set repairable items.
        if (repairableItems > -1) {
            // This step runs after the damageable step and changes condition in the opposite
            // direction, so it works on the inventory as the damageable step left it.
            if (game.Shop.GetItemsForEncounter().Count < repairableItems) {
                Debug.LogError("Not enough items in inventory for repairableItems " + repairableItems);
            } else {
                foreach (InventoryItem inventoryItem in game.Shop.GetItemsForEncounter()) {
                    // Stop when we have enough repairable items.
                    if (game.Shop.NumberOfRepairableItems >= repairableItems) { break; }
                    // Make repairable item.
                    if (!inventoryItem.CanBeRepaired) {
                        // Lowers condition by 1 so the item can be repaired.
                        inventoryItem.ChangeItemCondition(-1, competence);
                    }
                }
            }
        }
        // Set completed encounters.
        foreach (int completedEncounterId in completedEncounterIdList) {
            // Ids are added with no check for duplicates, so the list should name each encounter
            // at most once.
            game.CompletedEncounters.Add(completedEncounterId);
        }
        // Set quests.
        game.ActiveQuests.AddRange(activeQuestsList);
        // Set encounters effects.
        game.ActiveEncounterEffects.AddRange(activeEncounterEffects);

        // The configured game is logged before generation so the actual starting conditions can be
        // checked against the inspector values.
        Debug.Log("Game: " + game.ToJson());

        // TEST EXECUTION.
        int i = 0;
        // Keys are encounter ids and values are how many times each id was generated, across both
        // priority and non-priority encounters.
        Dictionary<int, int> encounterOccurrencies = new Dictionary<int, int>();
        int commonEncounters = 0;
        int uncommonEncounters = 0;
        int rareEncounters = 0;
        int epicEncounters = 0;
        int asapEncounters = 0;
        int positiveEncounters = 0;
        int negativeEncounters = 0;
        // Iteration.
        for (; i < numberOfIterations; i++) {
            // With priority generation on, a priority encounter is tried first and a non-priority
            // one is drawn only when it returns null. Priority encounters skip the rarity tally,
            // so the rarity percentages, still divided by numberOfIterations, can add up to less
            // than 100%.
            Encounter encounter = generatePriorityEncounters ? EncounterGeneratorService.GeneratePriorityEncounter(game) : null;
            if (encounter == null) {
                encounter = GenerateEncounter(game);
                // ASAP encounters are counted here but are not passed to LogResults; any other
                // rarity logs an error and is left out of every rarity total.
                switch (encounter.Rarity) {
                    case EncounterRarity.COMMON:
                        commonEncounters++;
                        break;
                    case EncounterRarity.UNCOMMON:
                        uncommonEncounters++;
                        break;
                    case EncounterRarity.RARE:
                        rareEncounters++;
                        break;
                    case EncounterRarity.EPIC:
                        epicEncounters++;
                        break;
                    case EncounterRarity.ASAP:
                        asapEncounters++;
                        break;
                    default:
                        Debug.LogError("EncounterRarity not valid!");
                        break;
                }
            }
            // Types above NEUTRAL are positive, those below negative; the rest are neutral.
            if (encounter.Type > EncounterType.NEUTRAL) {
                positiveEncounters++;
            } else if (encounter.Type < EncounterType.NEUTRAL) {
                negativeEncounters++;
            }
            // New ids start at 1, and repeated ids add 1 to their count.
            if (encounterOccurrencies.ContainsKey(encounter.Id)) {
                encounterOccurrencies[encounter.Id] += 1;
            } else {
                encounterOccurrencies[encounter.Id] = 1;
            }
        }

        // TEST RESULTS.
        LogResults(encounterOccurrencies, game, commonEncounters, uncommonEncounters, rareEncounters, epicEncounters, positiveEncounters, negativeEncounters);

        // Reports the elapsed milliseconds since the start recorded at the top of Start.
        Debug.Log("Total time in ms: " + (System.Environment.TickCount - start));
    }

    /** Generates the requested Equipment in case of itemsOwned filter. */
    private ItemCategory GetItemCategory() {
        // The checks run in a fixed order, HOME, LEISURE, APPAREL, CULTURE, WEAPON. For example,
        // with only home and weapon set, three bought items come out as HOME, WEAPON, APPAREL.
        if (homeItem) {
            homeItem = false;
            return ItemCategory.HOME;
        } else if (leisureItem) {
            leisureItem = false;
            return ItemCategory.LEISURE;
        } else if (apparelItem) {
            apparelItem = false;
            return ItemCategory.APPAREL;
        } else if (cultureItem) {
            cultureItem = false;
            return ItemCategory.CULTURE;
        } else if (weaponItem) {
            weaponItem = false;
            return ItemCategory.WEAPON;
        }
        // With no flag left, APPAREL is the fallback, so extra items default to that category.
        return ItemCategory.APPAREL;
    }

    /** Uses BusinessLogic to generate an Encounter. Tests the Encounter generation method. */
    private Encounter GenerateEncounter(Game game) {
        // Positive Encounter probability calculation.
        bool positiveEncounter = Utils.ProbabilityCheck(PlayerSkillMethods.GetPositiveEncounterProbability(luck));
        // Generate Encounter.
        return EncounterGeneratorService.GenerateNonPriorityEncounter(game, positiveEncounter);
    }

    /** Calculates percentages and logs the results to console. */
    private void LogResults(Dictionary<int, int> encounterOccurrencies, Game game, int commonEncounters, int uncommonEncounters, int rareEncounters, int epicEncounters, int positiveEncounters, int negativeEncounters) {
        // Order results.
        var orderedEncounterOccurrencies = from entry in encounterOccurrencies orderby entry.Value descending select entry;
        // Log.
        string logText = "Generated " + numberOfIterations + " encounters!\n\n";
        // Every percentage here is divided by numberOfIterations, not by the size of each group.
        logText += "--- GENERAL STATISTICS ---\n";
        logText += "COMMON: " + commonEncounters + " (" + TestUtils.GetPercentageString(commonEncounters, numberOfIterations) + ")\n";
        logText += "UNCOMMON: " + uncommonEncounters + " (" + TestUtils.GetPercentageString(uncommonEncounters, numberOfIterations) + ")\n";
        logText += "RARE: " + rareEncounters + " (" + TestUtils.GetPercentageString(rareEncounters, numberOfIterations) + ")\n";
        logText += "EPIC: " + epicEncounters + " (" + TestUtils.GetPercentageString(epicEncounters, numberOfIterations) + ")\n";
        logText += "POSITIVE: " + positiveEncounters + " (" + TestUtils.GetPercentageString(positiveEncounters, numberOfIterations) + ")\n";
        logText += "NEGATIVE: " + negativeEncounters + " (" + TestUtils.GetPercentageString(negativeEncounters, numberOfIterations) + ")\n";
        logText += "\n";
        logText += "--- CONDITIONS PARAMETERS (REQUESTED | ACTUAL) ---\n";
        logText += "NUMBER OF ITERATIONS: " + numberOfIterations + "\n";
        // Each condition line prints the requested value, then the value the game actually holds,
        // so a target the setup could not reach shows up as a mismatch.
        logText += "CASH: " + cash + " | " + game.Cash + "\n";
        logText += "BASESHOP ID: " + baseShopId + " | " + game.Shop.BaseShop.Id + "\n";
        logText += "CHARISMA: " + charisma + " | " + game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA) + "\n";
        logText += "COMPETENCE: " + competence + " | " + game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE) + "\n";
        logText += "INSIGHT: " + insight + " | " + game.GetActualPlayerSkillValue(PlayerSkill.INSIGHT) + "\n";
        logText += "LUCK: " + luck + " | " + game.GetActualPlayerSkillValue(PlayerSkill.LUCK) + "\n";
        logText += "REPUTATION: " + reputationLevel + " | " + game.Player.ReputationLevel + "\n";
        // Optional targets are printed only when enabled (above -1), matching the setup steps that
        // ran.
        if (itemsOwned > -1) { logText += "ITEMS OWNED: " + itemsOwned + " | " + game.Shop.GetItemsForEncounter().Count + "\n"; }
        if (employeeHired > -1) { logText += "EMPLOYEES HIRED: " + employeeHired + " | " + game.Shop.NumberOfFilledEmployeeSlots + "\n"; }
        if (fakeItems > -1) { logText += "FAKE ITMES: " + fakeItems + " | " + game.Shop.GetItemsForEncounter(null, null, true).Count + "\n"; }
        if (damageableItems > -1) { logText += "DAMAGEABLE ITEMS: " + damageableItems + " | " + game.Shop.NumberOfDamageableItems + "\n"; }
        if (repairableItems > -1) { logText += "REPAIRABLE ITEMS: " + repairableItems + " | " + game.Shop.NumberOfRepairableItems + "\n"; }
        if (completedEncounterIdList.Count > 0) { logText += "COMPLETED_ENCOUNTER_ID_LIST: " + Utils.ListToString(completedEncounterIdList) + "\n"; }
        if (activeQuestsList.Count > 0) { logText += "ACTIVE_QUESTS_LIST: " + Utils.ListToString(activeQuestsList) + "\n"; }
        logText += "\n";
        logText += "--- RESULTS ---\n";
        // Entries come out with the most frequent encounter ids first, each with its share of all
        // iterations.
        foreach (KeyValuePair<int, int> encounterOccurrency in orderedEncounterOccurrencies) {
            int encounterId = encounterOccurrency.Key;
            int numberOfOccurrencies = encounterOccurrency.Value;
            logText += "Id " + encounterId + " occurred " + numberOfOccurrencies + " times (" + TestUtils.GetPercentageString(numberOfOccurrencies, numberOfIterations) + ")\n";
        }
        Debug.Log(logText);
    }
}
