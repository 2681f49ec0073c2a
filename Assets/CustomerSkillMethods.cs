/*
 * Maps CustomerSkill values to parsed enums, localized names and descriptions, fixed text colours,
 * and the set of skills revealed by the player's insight. Localization keys are built from a
 * prefix plus the lowercased enum name. Unknown input is logged and replaced with a default
 * instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using Localization;

public static class CustomerSkillMethods
{
    /// <summary>
    /// One fixed, fully opaque colour per skill, returned by GetTextColor.
    /// </summary>
    private static readonly Color32 COLOR_GREED = new Color32(255,121,0,255);
    private static readonly Color32 COLOR_COMPETENCE = new Color32(70,159,63,255);
    private static readonly Color32 COLOR_IMPATIENT = new Color32(42,112,154,255);
    private static readonly Color32 COLOR_COLLECTOR = new Color32(188,32,170,255);

    /// <summary>
    /// Upper-cases the input before parsing. Null, empty or unparseable text is logged and yields
    /// COMPETENCE, so callers cannot tell a real COMPETENCE from a failed parse.
    /// </summary>
    public static CustomerSkill ParseCustomerSkill(string customerSkillString)
    {
        try {
            if (!string.IsNullOrEmpty(customerSkillString))
                return (CustomerSkill)System.Enum.Parse(typeof(CustomerSkill), customerSkillString.ToUpper());
        } catch (System.Exception e) {
            Debug.LogError("Cannot parse " + "CustomerSkill" + " " + e.Message);
        }
        Debug.LogError("Cannot parse " + "CustomerSkill" + " " + customerSkillString);
        return CustomerSkill.COMPETENCE;
    }

    public static string GetName(this CustomerSkill customerSkill)
    {
        // The key is "customerSkill" followed by the lowercased member name passed through
        // TextService.Capitalize. GetDescription uses the same scheme with the
        // "customerSkillDescription" prefix.
        return LocalizationManager.Instance.GetTextByKey("customerSkill" + TextService.Capitalize(customerSkill.ToString().ToLower()));
    }

    public static string GetDescription(this CustomerSkill customerSkill)
    {
        return LocalizationManager.Instance.GetTextByKey("customerSkillDescription" + TextService.Capitalize(customerSkill.ToString().ToLower()));
    }

    public static Color GetTextColor(this CustomerSkill customerSkill)
    {
        // Color32 converts implicitly to Color on return. A skill not listed is logged and gets
        // black.
        switch (customerSkill) {
            case CustomerSkill.GREED:
                return COLOR_GREED;
            case CustomerSkill.COMPETENCE:
                return COLOR_COMPETENCE;
            case CustomerSkill.IMPATIENT:
                return COLOR_IMPATIENT;
            case CustomerSkill.COLLECTOR:
                return COLOR_COLLECTOR;
        }
        Debug.LogError("GetColor of an unknown CustomerSkill " + customerSkill.ToString());
        return Color.black;
    }

    /* Function that return a list of the CustomerSkill that are visible
     * based on the Game insight:
     */
    public static List<CustomerSkill> GetVisibleCustomerSkillsByInsight(int insight)
    {
        // Each skill gets its own ProbabilityCheck call in a fixed order, so the list may be empty
        // or hold all four skills. For insight 4 the chances are 0.65 greed, 0.54 collector, 0.43
        // competence and 0.32 impatient. Nothing clamps the sums: insight 12 gives greed 1.05, and
        // a negative insight gives impatient a value below 0.
        List<CustomerSkill> output = new List<CustomerSkill>();

        float greedBaseProbability = 0.45f; //45% if insight is 0
        float greedModifier = 0.05f; //+5% for every point, 95% if insight is 10
        if (Utils.ProbabilityCheck(greedBaseProbability + greedModifier * insight))
            output.Add(CustomerSkill.GREED);

        float collectorBaseProbability = 0.3f; //30% if insight is 0
        float collectorModifier = 0.06f; //+6% for every point, 90% if insight is 10
        if (Utils.ProbabilityCheck(collectorBaseProbability + collectorModifier * insight))
            output.Add(CustomerSkill.COLLECTOR);

        float competenceBaseProbability = 0.15f; //15% if insight is 0
        float competenceModifier = 0.07f; //+7% for every point, 85% if insight is 10
        if (Utils.ProbabilityCheck(competenceBaseProbability + competenceModifier * insight))
            output.Add(CustomerSkill.COMPETENCE);

        float impatientBaseProbability = 0.0f; //0% if insight is 0
        float impatientModifier = 0.08f; //+8% for every point, 80% if insight is 10
        if (Utils.ProbabilityCheck(impatientBaseProbability + impatientModifier * insight))
            output.Add(CustomerSkill.IMPATIENT);

        return output;
    }
}
