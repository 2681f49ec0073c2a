/*
 * Converts a string to a Gender by upper-casing it and parsing the enum name, logging an error and
 * falling back to Gender.M when the input is null, empty or unknown.
 */
using System;
using UnityEngine;

public static class GenderMethods
{

    public static Gender ParseGender(string genderString)
    {
        try
        {
            if (!string.IsNullOrEmpty(genderString))
            {
                return (Gender)Enum.Parse(typeof(Gender), genderString.ToUpper());
            }
        }

        catch (Exception e)
        {
            Debug.LogError("Cannot parse Gender " + e.Message);
        }
        // Reached on null or empty input and after a failed parse, so a bad name logs two errors.
        Debug.LogError("Cannot parse Gender " + genderString);
        return Gender.M;
    }
}
