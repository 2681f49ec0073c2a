/*
 * Parses, names and describes District values for display, using localization keys built from the
 * lowercased member name.
 */
using UnityEngine;
using Localization;

public static class DistrictMethods
{
    /// <summary>
    /// Upper-cases the input before parsing. Null, empty or unknown text is logged and yields
    /// SUBURB instead of throwing.
    /// </summary>
    public static District ParseDistrict(string districtString)
    {
        try {
            if (!string.IsNullOrEmpty(districtString))
                return (District)System.Enum.Parse(typeof(District), districtString.ToUpper());
        } catch (System.Exception e) {
            Debug.LogError("Cannot parse " + "District" + " " + e.Message);
        }
        Debug.LogError("Cannot parse " + "District" + " " + districtString);
        return District.SUBURB;
    }

    public static string GetEnumName()
    {
        return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("district"));
    }

    public static string GetName(this District district)
    {
        return LocalizationManager.Instance.GetTextByKey("district" + TextService.Capitalize(district.ToString().ToLower()));
    }

    public static string GetDescription(this District district)
    {
        // Combines the localized enum title and this district's name through the detailed form of
        // GetLabelAndValue.
        return TextService.GetLabelAndValue(GetEnumName(), GetName(district), negative: false, detailed: true);
    }
}
