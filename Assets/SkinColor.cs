/*
 * Defines twelve skin tones, maps each one to a fixed, fully opaque RGB color, and picks a random
 * tone. Tones come in light and dark pairs. The Color32 constants reuse the enum member names, so
 * the switch in GetColor is a one-to-one table.
 */
using UnityEngine;

[System.Serializable]
public enum SkinColor
{
    /// <summary>
    /// The numeric order is relied on by GetRandomSkinColor: values must stay contiguous from 0.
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

public static class SkinColorMethods
{
    //------------------------------------------------------------------------------------------------------------------------
    // Colors: SkinColor -> Skin, Customer Sprite, Hair ; Color32 -> Warning !
    //------------------------------------------------------------------------------------------------------------------------
    
    private static readonly Color32 LIGHT_YELLOW_LIGHT = new Color32(240, 225, 213, 255);
    /// <summary>
    /// Within each pair the dark entry has lower channel values, e.g. 235, 208, 186 against 240,
    /// 225, 213 for light yellow; the alpha is 255 on all twelve.
    /// </summary>
    private static readonly Color32 LIGHT_YELLOW_DARK = new Color32(235, 208, 186, 255);

    private static readonly Color32 LIGHT_RED_LIGHT = new Color32(240, 223, 217, 255);
    private static readonly Color32 LIGHT_RED_DARK = new Color32(240, 209, 200, 255);

    private static readonly Color32 MEDIUM_YELLOW_LIGHT = new Color32(207, 173, 146, 255);
    private static readonly Color32 MEDIUM_YELLOW_DARK = new Color32(173, 139, 113, 255);

    private static readonly Color32 MEDIUM_RED_LIGHT = new Color32(206, 164, 149, 255);
    private static readonly Color32 MEDIUM_RED_DARK = new Color32(170, 131, 115, 255);

    private static readonly Color32 DARK_YELLOW_LIGHT = new Color32(141, 110, 87, 255);
    private static readonly Color32 DARK_YELLOW_DARK = new Color32(103, 80, 61, 255);

    private static readonly Color32 DARK_RED_LIGHT = new Color32(141, 104, 90, 255);
    private static readonly Color32 DARK_RED_DARK = new Color32(103, 74, 66, 255);

    /// <summary>
    /// Returns a Color32 through Unity's implicit conversion to Color, which divides each channel
    /// by 255, so 240 becomes about 0.94.
    /// </summary>
    public static Color GetColor(this SkinColor skinColor)
    {
        switch (skinColor)
        {
            case SkinColor.LIGHT_YELLOW_LIGHT: return LIGHT_YELLOW_LIGHT;
            case SkinColor.LIGHT_YELLOW_DARK: return LIGHT_YELLOW_DARK;
            case SkinColor.LIGHT_RED_LIGHT: return LIGHT_RED_LIGHT;
            case SkinColor.LIGHT_RED_DARK: return LIGHT_RED_DARK;

            case SkinColor.MEDIUM_YELLOW_LIGHT: return MEDIUM_YELLOW_LIGHT;
            case SkinColor.MEDIUM_YELLOW_DARK: return MEDIUM_YELLOW_DARK;
            case SkinColor.MEDIUM_RED_LIGHT: return MEDIUM_RED_LIGHT;
            case SkinColor.MEDIUM_RED_DARK: return MEDIUM_RED_DARK;

            case SkinColor.DARK_YELLOW_LIGHT: return DARK_YELLOW_LIGHT;
            case SkinColor.DARK_YELLOW_DARK: return DARK_YELLOW_DARK;
            case SkinColor.DARK_RED_LIGHT: return DARK_RED_LIGHT;
            case SkinColor.DARK_RED_DARK: return DARK_RED_DARK;
        }

        // Reached only for a value outside the twelve members, such as a cast of 12; it logs and
        // falls back to black.
        Debug.LogError("GetColor unknown for SkinColor " + skinColor);
        return Color.black;
    }

    public static SkinColor GetRandomSkinColor()
    {
        // Counts the enum's 12 names and casts the index drawn for that count straight back to
        // SkinColor.
        return (SkinColor)Utils.GetRandomIndexForList(System.Enum.GetNames(typeof(SkinColor)).Length);
    }
}
