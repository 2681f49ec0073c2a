using System;
using UnityEngine;

/// <summary>
/// Negative types sit below NEUTRAL and positive types above it; EncounterGeneratorService relies
/// on this order.
/// </summary>
public enum EncounterType 
{ 
    BAD, 
    NEUTRAL, 
    GOOD 
}

public static class EncounterTypeMethods
{
    /// <summary>
    /// Case-insensitive. Null, empty or unknown text logs an error and yields NEUTRAL, so a bad row
    /// acts as neither good nor bad.
    /// </summary>
    public static EncounterType ParseEncounterType(string encounterTypeString)
    {
        try
        {
            if (!string.IsNullOrEmpty(encounterTypeString)) return (EncounterType)Enum.Parse(typeof(EncounterType), encounterTypeString.ToUpper());
        }
        catch (Exception ex)
        {
            Debug.LogError("Cannot parse EncounterType " + ex.Message);
        }
        Debug.LogError("Cannot parse EncounterType " + encounterTypeString);
        return EncounterType.NEUTRAL;
    }
}
