using System;
using System.Collections.Generic;
using UnityEngine;
using Localization;

/// <summary>
/// Parsing, names and descriptions of the characters met in encounters.
/// </summary>
public static class EncounterCharacterMethods
{
    public static EncounterCharacter ParseEncounterCharacter(string encounterCharacterString)
    {
        try {
            if (!string.IsNullOrEmpty(encounterCharacterString))
                return (EncounterCharacter)Enum.Parse(typeof(EncounterCharacter), encounterCharacterString.ToUpper());
        } catch (Exception e) {
            Debug.LogError("Cannot parse " + "EncounterCharacter" + " " + e.Message);
        }
        Debug.LogError("Cannot parse " + "EncounterCharacter" + " " + encounterCharacterString);
        return EncounterCharacter.GENERIC;
    }

    /// <summary>
    /// The recurrent characters in the order the world section browses them; GENERIC is not one.
    /// </summary>
    public static List<EncounterCharacter> GetOrderedCharactersList()
    {
        List<EncounterCharacter> charactersList = new List<EncounterCharacter>();
        foreach (EncounterCharacter encounterCharacter in Enum.GetValues(typeof(EncounterCharacter)))
        {
            if (encounterCharacter != EncounterCharacter.GENERIC) charactersList.Add(encounterCharacter);
        }
        return charactersList;
    }

    /// <summary>
    /// The image name is the lowercased member name, for example mafia_boss.
    /// </summary>
    public static string GetSpriteName(EncounterCharacter encounterCharacter)
    {
        return encounterCharacter.ToString().ToLower();
    }

    public static string GetName(this EncounterCharacter encounterCharacter)
    {
        return LocalizationManager.Instance.GetTextByKey("encounterCharacter" + TextService.Capitalize(encounterCharacter.ToString().ToLower()));
    }

    /// <summary>
    /// A character not met yet gets only a hint, under its own key.
    /// </summary>
    public static string GetDescription(EncounterCharacter encounterCharacter, bool alreadyMet)
    {
        string name = TextService.Capitalize(encounterCharacter.ToString().ToLower());
        if (!alreadyMet)
            return LocalizationManager.Instance.GetTextByKey("encounterCharacterNotMetDescription" + name);
        return encounterCharacter.GetName() + "\n\n" + LocalizationManager.Instance.GetTextByKey("encounterCharacterDescription" + name);
    }
}
