/*
 * Holiday kinds valued 0 to 5; NONE = 0 is the default.
 */
using UnityEngine;

[System.Serializable]
public enum HolidayType
{
    NONE = 0,
    SUMMER = 1,
    HALLOWEEN = 2,
    XMAS = 3,
    LUNAR = 4,
    PATRICK = 5
}
