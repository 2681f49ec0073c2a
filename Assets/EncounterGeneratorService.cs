/*
 * Schedules encounter days and picks which encounter fires. Priority encounters are taken
 * first-valid in list order. Otherwise a valid ASAP encounter of the wanted sign is chosen at
 * random, and only if none exists does a weighted rarity roll pick among standard encounters,
 * stepping rarity down until one is valid. Every candidate must pass all its conditions against
 * the game state.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class EncounterGeneratorService
{
    private const int MINIMUM_DAYS_TO_NEW_ENCOUNTER_HIGH_FREQUENCY = 3;
    private const int MINIMUM_DAYS_TO_NEW_ENCOUNTER_LOW_FREQUENCY = 4;

    private const int MAXIMUM_DAYS_TO_NEW_ENCOUNTER_HIGH_FREQUENCY = 7;
    private const int MAXIMUM_DAYS_TO_NEW_ENCOUNTER_LOW_FREQUENCY = 8;

    /// <summary>
    /// Compared with &gt;=, so every district at or after this enum value gets the shorter gaps.
    /// </summary>
    private const District HIGH_FREQUENCY_DISTRICT = District.LUXURY_TOWER;

    public const int DAYS_WITHOUT_ENCOUNTERS = 4;

    public const int DIALOGUE_ID_WHEN_FINAL_CHOICE = -1;

    public const int ISTANT_EFFECT_LIFE = 0;

    public const int FINAL_CHALLENGE_ENCOUNTER_ID = 1007;
    public static int GenerateNextEncounterDay(int currentDay, District district)
    {
        //Districts from HIGH_FREQUENCY_DISTRICT on -> minimum = 3 // maximum = 7
        //Other districts -> minimum = 4 // maximum = 8

        int minimumDaysToNewEncounter;
        if (district >= HIGH_FREQUENCY_DISTRICT)
        {
            minimumDaysToNewEncounter = MINIMUM_DAYS_TO_NEW_ENCOUNTER_HIGH_FREQUENCY;
        }
        else
        {
            minimumDaysToNewEncounter = MINIMUM_DAYS_TO_NEW_ENCOUNTER_LOW_FREQUENCY;
        }

        int nextEncounterDay;
        int maximumDaysToNewEncounter;
        if (district >= HIGH_FREQUENCY_DISTRICT)
        {
            maximumDaysToNewEncounter = MAXIMUM_DAYS_TO_NEW_ENCOUNTER_HIGH_FREQUENCY;
        }
        else
        {
            maximumDaysToNewEncounter = MAXIMUM_DAYS_TO_NEW_ENCOUNTER_LOW_FREQUENCY;
        }

        // The +1 makes the maximum gap reachable, since the integer Range excludes its upper
        // bound.
        int daysToNewEncounter = UnityEngine.Random.Range(minimumDaysToNewEncounter, maximumDaysToNewEncounter + 1);

        // Early days count from day 4 instead: day 2 with a rolled gap of 6 gives day 10, while
        // day 10 with a gap of 3 gives day 13.
        if (currentDay <= DAYS_WITHOUT_ENCOUNTERS) //avoids encounters on the first 4 Days
        {
            nextEncounterDay = DAYS_WITHOUT_ENCOUNTERS + daysToNewEncounter;
        }
        else
        {
            nextEncounterDay = currentDay + daysToNewEncounter;
        }

        return nextEncounterDay;
    }

    public static Encounter GeneratePriorityEncounter(Game game)
    {
        //PRIORITY ENCOUNTERS
        
        List<Encounter> priorityEncounterList = DatabaseManager.Instance.DataService.GetAllPriorityEncounter();
        foreach (Encounter encounter in priorityEncounterList)
        {
            if (IsValidEncounter(encounter, game))
            {
                Debug.Log($"GeneratePriorityEncounter: returning Encounter with id {encounter.Id}");
                return encounter;
            }
        }

        return null;
    }

    //This method should be used when generationg encounters based on player choice, that is NOT stopping the Event Generation process
    public static Encounter GenerateNonPriorityEncounter(Game game, bool isPositiveEncounter)
    {
        List<Encounter> encounterToChooseFromList = new List<Encounter>();

        //ASAP ENCOUNTERS

        List<Encounter> asapEncounterList = DatabaseManager.Instance.DataService.GetAllASAPEncounter();

        foreach (Encounter encounter in asapEncounterList)
        {
            // && binds tighter than ||, so NEUTRAL encounters qualify for both positive and
            // negative requests.
            if (isPositiveEncounter && (int)encounter.Type >= (int)EncounterType.NEUTRAL ||
                !isPositiveEncounter && (int)encounter.Type <= (int)EncounterType.NEUTRAL)
            {
                if(IsValidEncounter(encounter, game)) encounterToChooseFromList.Add(encounter);
            }
        }

        // Any valid ASAP encounter wins outright, so the shared list is still empty when the
        // standard search starts.
        if (encounterToChooseFromList.Count != 0)
        {
            return encounterToChooseFromList.ElementAt(Utils.GetRandomIndexForList(encounterToChooseFromList.Count));
        }

        //STANDARD ENCOUNTERS
        EncounterRarity encounterRarity = GetRandomEncounterRarity();
        // Each pass re-reads the standard list and keeps only the current rarity, so all
        // candidates come from a single rarity. The loop stops once something is valid or after
        // COMMON has been tried, lowering the rarity one enum value per pass.
        while (true)
        {
            List<Encounter> standardEncounterList = DatabaseManager.Instance.DataService.GetAllStandardEncounter();
            foreach (Encounter encounter in standardEncounterList)
            {
                if (encounter.Rarity != encounterRarity) continue;

                if (isPositiveEncounter && (int)encounter.Type >= (int)EncounterType.NEUTRAL ||
                    !isPositiveEncounter && (int)encounter.Type <= (int)EncounterType.NEUTRAL)
                {
                    if (IsValidEncounter(encounter, game)) encounterToChooseFromList.Add(encounter);
                }
            }

            if (encounterToChooseFromList.Count != 0) break;
            if (encounterRarity <= EncounterRarity.COMMON) break;
            
            Debug.LogWarning($"No valid encounter with isPositive = {isPositiveEncounter.ToString()} and rarity = " +
                $"{encounterRarity.ToString()} in current game state! Lowering rarity...");
            encounterRarity--;
            
        }

        if (encounterToChooseFromList.Count == 0)
        {
            Debug.LogWarning($"No valid encounter with isPositive = {isPositiveEncounter.ToString()} and rarity = " +
                $"{encounterRarity.ToString()} in current game state!");
            return null;
        }
        else if (encounterToChooseFromList.Count == 1)
        {
            int id = encounterToChooseFromList.ElementAt(0).Id;
            Debug.Log($"Only one valid encounter with isPositive = {isPositiveEncounter.ToString()} " +
                $"in current game state: {id}");
        }

        return encounterToChooseFromList.ElementAt(Utils.GetRandomIndexForList(encounterToChooseFromList.Count));
    }

    public static EncounterRarity GetRandomEncounterRarity()
    {
        const float COMMON_WEIGHT = 4f;
        const float UNCOMMON_WEIGHT = 3f;
        const float RARE_WEIGHT = 2f;
        const float VERY_RARE_WEIGHT = 1f;
        float[] weightsArray = {COMMON_WEIGHT, UNCOMMON_WEIGHT, RARE_WEIGHT, VERY_RARE_WEIGHT};
        // The chosen index plus one is cast to EncounterRarity, so the 4:3:2:1 weights must stay
        // in the order of the enum's values starting at 1.
        return (EncounterRarity)(RandomFromDistribution.RandomChoiceFollowingDistribution(weightsArray.ToList()) + 1);
    }

    private static bool IsValidEncounter(Encounter encounter, Game game)
    {
        // An encounter with no conditions is always valid; the first failing condition ends the
        // check.
        foreach (EncounterCondition encounterCondition in encounter.ConditionList)
        {
            if (!ConditionMethods.IsValid(encounterCondition.Key, encounterCondition.Value, game)) return false;
        }

        return true;
    }
}
