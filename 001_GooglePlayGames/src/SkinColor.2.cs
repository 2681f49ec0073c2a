using UnityEngine;

[System.Serializable]
public enum SkinColor
{
    /// <summary>
    /// Explicit values from 0 to 11 in pairs: each tone has a light value, then a dark value one
    /// higher.
    /// </summary>
    LIGHT_YELLOW_LIGHT = 0,
    LIGHT_YELLOW_DARK = 1,

    LIGHT_RED_LIGHT = 2,
    LIGHT_RED_DARK = 3,

    MEDIUM_YELLOW_LIGHT = 4,
    MEDIUM_YELLOW_DARK = 5,

    MEDIUM_RED_LIGHT = 6,
    MEDIUM_RED_DARK = 7,

    DARK_YELLOW_LIGHT = 8,
    DARK_YELLOW_DARK = 9,

    DARK_RED_LIGHT = 10,
    DARK_RED_DARK = 11
}
