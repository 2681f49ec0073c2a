/*
 * Scans every encounter in the database for data errors and logs each one found. It flags
 * localized texts that start with the error-key marker, non-final choices pointing to dialogues
 * missing from their encounter, quest effects whose value is not a QuestType, and mod effects with
 * zero life. It runs once in Start when the go flag is set. It first builds a test game whose
 * first customer is a generated encounter customer holding an apparel item, and passes that game
 * to every choice label lookup. It ends by logging the elapsed milliseconds.
 */
using System;
using UnityEngine;

/*
	This test can be used to check localized text, connected QuestTypes, and more encounter database
*/

public class EncounterDatabaseTest : MonoBehaviour
{
    public bool go;

    /// <summary>
    /// Failed localization is detected by this prefix; each text checked below is compared with
    /// StartsWith.
    /// </summary>
    private const string STARTING_STRING_FOR_LOCALIZATION_ERROR = "[ERROR KEY";

    void Start()
    {
        if (!go) { return; }

        // Environment.TickCount counts milliseconds, so subtracting this start value at the end
        // gives the run time.
        int mil = Environment.TickCount;

        Game game = TestUtils.GetTestGame(DifficultyLevel.NORMAL, false, 1);
        game.OpenShop(false);
        Customer customer = CustomerGeneratorService.GenerateNewEncounterCustomer(null);
        customer.InventoryItem = TestUtils.GetTestInventoryItem(10000, Rarity.COMMON, 0, 0, false, false, false, ItemCategory.APPAREL);
        game.Customers[0] = customer;

        foreach (Encounter encounter in DatabaseManager.Instance.DataService.GetAllEncounter())
        {
            foreach (EncounterDialogue dialogue in encounter.DialogueList)
            {
                if (dialogue.Description.StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR))
                {
                    Debug.LogError("Localization key error in EncounterDialogue id " + dialogue.Id);
                }

                foreach (EncounterChoice choice in dialogue.ChoiceList)
                {
                    if (choice.GetLabel(game).StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR))
                    {
                        Debug.LogError("Localization key error in EncounterDialogue id " + dialogue.Id + " and choice id " + choice.Id);
                    }

                    // Only non-final choices are checked for a target dialogue, and the target
                    // must belong to this same encounter.
                    if (!choice.IsFinal && encounter.GetDialogue(choice.NextEncounterDialogueId) == null)
                    {
                        Debug.LogError("EncounterChoice has NextEncounterDialogueId " + choice.NextEncounterDialogueId + " not present in encounter id " + encounter.Id);
                    }

                    foreach (EncounterEffect encounterEffect in choice.EffectList)
                    {
                        if (encounterEffect.Key == Effect.QUEST_ADD || encounterEffect.Key == Effect.QUEST_REMOVE)
                        {
                            // An exception from either the parse or the description lookup lands
                            // in the catch and is reported as an invalid QuestType value.
                            try
                            {
                                QuestType questType = QuestTypeMethods.ParseQuestType(encounterEffect.Value);
                                // Only visible quest types have their description checked for the
                                // error prefix.
                                if (QuestTypeMethods.IsVisible(questType) && QuestTypeMethods.GetDescription(questType).StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR))
                                {
                                    Debug.LogError("Localization key error in EncounterEffect id " + encounterEffect.Id + " for QuestType value " + encounterEffect.Value);
                                }
                            }
                            catch (Exception)
                            {
                                Debug.LogError("EncounterEffect ID " + encounterEffect.Id + " has KEY " + encounterEffect.Key + " but value " + encounterEffect.Value + " is not a valid QuestType!");
                            }
                        }

                        if (EffectMethods.IsModEffect(encounterEffect.Key) && encounterEffect.Life == 0)
                        {
                            Debug.LogError("EncounterEffect ID " + encounterEffect.Id + " has KEY " + encounterEffect.Key + " but life = 0");
                        }
                    }
                }
            }
        }

        Debug.Log("Total time in ms: " + (Environment.TickCount - mil));
    }
}
