using System;
using UnityEngine;

/// <summary>
/// The graded rarities start at 1 with COMMON and rise in order, as EncounterGeneratorService draws
/// and lowers them; PRIORITY and ASAP are the two kinds that are not drawn by rarity.
/// </summary>
public enum EncounterRarity
{
    PRIORITY,
    COMMON,
    UNCOMMON,
    RARE,
    EPIC,
    ASAP
}

public static class EncounterRarityMethods
{
    /// <summary>
    /// Case-insensitive, since the text is upper-cased before parsing. Null, empty or unknown text
    /// logs an error and falls back to COMMON instead of throwing.
    /// </summary>
    public static EncounterRarity ParseEncounterRarity(string encounterRarityString)
    {
        try
        {
            if (!string.IsNullOrEmpty(encounterRarityString)) return (EncounterRarity)Enum.Parse(typeof(EncounterRarity), encounterRarityString.ToUpper());
        }
        catch (Exception ex)
        {
            Debug.LogError("Cannot parse EncounterRarity " + ex.Message);
        }
        // Also reached after a failed parse, so a bad value logs twice.
        Debug.LogError("Cannot parse EncounterRarity " + encounterRarityString);
        return EncounterRarity.COMMON;
    }
}
