/*
 * Supplies a localized display name and a three-colour balloon palette (border, label background,
 * label text) for each of the four customer types: seller, buyer, pawner and encounter. Each
 * colour getter switches over the same four types and falls back to black with a logged error for
 * any other value. Adding a customer type therefore means adding a case to all three getters.
 */
using UnityEngine;
using Localization;

public static class CustomerTypeMethods
{
    /// <summary>
    /// Each type has three opaque colours of one hue: the label background is the lightest, and the
    /// border and label text are darker shades.
    /// </summary>
    private static readonly Color32 COLOR_BUYER_BORDERS = new Color32(82,136,25,255);
    private static readonly Color32 COLOR_BUYER_LABEL_BACKGROUND = new Color32(168,204,129,255);
    private static readonly Color32 COLOR_BUYER_LABEL_TEXT = new Color32(66,111,19,255);

    private static readonly Color32 COLOR_SELLER_BORDERS = new Color32(164,75,79,255);
    private static readonly Color32 COLOR_SELLER_LABEL_BACKGROUND = new Color32(202,132,135,255);
    private static readonly Color32 COLOR_SELLER_LABEL_TEXT = new Color32(138,55,59,255);

    private static readonly Color32 COLOR_PAWNER_BORDERS = new Color32(171,136,64,255);
    private static readonly Color32 COLOR_PAWNER_LABEL_BACKGROUND = new Color32(229,194,106,255);
    private static readonly Color32 COLOR_PAWNER_LABEL_TEXT = new Color32(135,109,53,255);

    private static readonly Color32 COLOR_ENCOUNTER_BORDERS = new Color32(99,87,119,255);
    private static readonly Color32 COLOR_ENCOUNTER_LABEL_BACKGROUND = new Color32(177,146,229,255);
    private static readonly Color32 COLOR_ENCOUNTER_LABEL_TEXT = new Color32(102,77,145,255);

    /// <summary>
    /// ENCOUNTER is looked up by its lowercased name alone. The other types use "customer" plus the
    /// capitalized lowercased name, so SELLER reads the key "customer" + Capitalize("seller"). Both
    /// results are capitalized again before being returned.
    /// </summary>
    public static string GetName(this CustomerType customerType)
    {
        if (customerType == CustomerType.ENCOUNTER)
            return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey(customerType.ToString().ToLower()));
        return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("customer" + TextService.Capitalize(customerType.ToString().ToLower())));
    }

    // Get the colour of the borders of the baloon
    public static Color GetBaloonBorderColor(this CustomerType customerType) 
    {
        // A type not listed falls out of the switch to the logged error and black; the other two
        // getters behave the same way.
        switch (customerType) {
            case CustomerType.SELLER:
                return COLOR_SELLER_BORDERS;
            case CustomerType.BUYER:
                return COLOR_BUYER_BORDERS;
            case CustomerType.ENCOUNTER:
                return COLOR_ENCOUNTER_BORDERS;
            case CustomerType.PAWNER:
                return COLOR_PAWNER_BORDERS;
        }

        Debug.LogError("GetBaloonBorderColor of an unknown CustomerType " + customerType.ToString());
        return Color.black;
    }

    // Get the colour of the background of the label of the baloon
    public static Color GetBaloonLabelBackgroundColor(this CustomerType customerType) 
    {
        switch (customerType) {
            case CustomerType.SELLER:
                return COLOR_SELLER_LABEL_BACKGROUND;
            case CustomerType.BUYER:
                return COLOR_BUYER_LABEL_BACKGROUND;
            case CustomerType.ENCOUNTER:
                return COLOR_ENCOUNTER_LABEL_BACKGROUND;
            case CustomerType.PAWNER:
                return COLOR_PAWNER_LABEL_BACKGROUND;
        }

        Debug.LogError("GetBaloonLabelBackgroundColor of an unknown CustomerType " + customerType.ToString());
        return Color.black;
    }

    // Get the colour of the text of the label of the baloon
    public static Color GetTextColor(this CustomerType customerType) 
    {
        // Text colour for the balloon label, drawn on the background returned by
        // GetBaloonLabelBackgroundColor.
        switch (customerType) {
            case CustomerType.SELLER:
                return COLOR_SELLER_LABEL_TEXT;
            case CustomerType.BUYER:
                return COLOR_BUYER_LABEL_TEXT;
            case CustomerType.ENCOUNTER:
                return COLOR_ENCOUNTER_LABEL_TEXT;
            case CustomerType.PAWNER:
                return COLOR_PAWNER_LABEL_TEXT;
        }

        Debug.LogError("GetBaloonLabelTextColor of an unknown CustomerType " + customerType.ToString());
        return Color.black;
    }
}
