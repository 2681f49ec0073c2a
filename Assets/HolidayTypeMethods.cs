/*
 * Maps a holiday name to a HolidayType by comparing it against each member's ToString. Null or
 * empty input logs a warning and gives NONE; unmatched input logs an error and also gives NONE.
 */
using System;
using UnityEngine;

public static class HolidayTypeMethods
{

    public static HolidayType GetHolidayTypeFromString(string holidayTypeString)
    {
        if (string.IsNullOrEmpty(holidayTypeString))
        {
            Debug.LogWarning("GetHolidayTypeFromString: HolidayTypeString is empty, NONE should have been used!");
            return HolidayType.NONE;
        }

        // String.Equals is an exact, case-sensitive match, so "summer" does not match SUMMER and
        // falls through to the error.
        if (holidayTypeString.Equals(HolidayType.NONE.ToString()))
        {
            return HolidayType.NONE;
        }
        if (holidayTypeString.Equals(HolidayType.SUMMER.ToString()))
        {
            return HolidayType.SUMMER;
        }
        if (holidayTypeString.Equals(HolidayType.HALLOWEEN.ToString()))
        {
            return HolidayType.HALLOWEEN;
        }
        if (holidayTypeString.Equals(HolidayType.XMAS.ToString()))
        {
            return HolidayType.XMAS;
        }
        if (holidayTypeString.Equals(HolidayType.LUNAR.ToString()))
        {
            return HolidayType.LUNAR;
        }
        if (holidayTypeString.Equals(HolidayType.PATRICK.ToString()))
        {
            return HolidayType.PATRICK;
        }
        // A new HolidayType member needs its own check above, or its name will land here.
        Debug.LogError("GetHolidayTypeFromString: Unknown HolidayTypeString " + holidayTypeString + ", returning NONE!");
        return HolidayType.NONE;
    }
}
