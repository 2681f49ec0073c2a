using System;
using System.Collections.Generic;
using UnityEngine;
using Localization;

/// <summary>
/// Rules and texts for each kind of employee: which are active, what their tasks cost, the odds of
/// their checks, and the bonuses they give by level (1 to 3).
/// </summary>
public static class EmployeeTypeMethods
{
    /// <summary>
    /// Task costs as a percentage of the item's price: the expert's estimate, the restorer's repair,
    /// the forger's work (on the price before any treasure) and the price the treasure hunter's find
    /// is bought at.
    /// </summary>
    private const int EXPERT_TASK_COST_PERCENTAGE = 5;
    private const int RESTORER_TASK_COST_PERCENTAGE = 10;
    private const int FORGER_TASK_COST_PERCENTAGE = 20;
    private const int TREASURE_HUNTER_ITEM_COST_PERCENTAGE = 50;

    private const float EXPERT_HIDDEN_TREASURE_PROBABILITY_PER_LEVEL = 0.05f;
    private const float EXPERT_QUICK_ESTIMATE_FAKE_PROBABILITY = 0.5f;
    private const float TREASURE_HUNTER_BASE_SUCCESS_PROBABILITY = 0.4f;
    private const float TREASURE_HUNTER_SUCCESS_PROBABILITY_PER_LEVEL = 0.15f;
    /// <summary>
    /// A mission takes 8 days less one per level: 7, 6 or 5 days.
    /// </summary>
    private const int TREASURE_HUNTER_MISSION_BASE_DAYS = 8;

    private const float ADVERTISER_CUSTOMER_BONUS_PER_LEVEL = 0.1f;
    private const float BOUNCER_IMPATIENT_MODIFIER_PER_LEVEL = -0.1f;

    public static EmployeeType ParseEmployeeType(string employeeTypeString)
    {
        try {
            if (!string.IsNullOrEmpty(employeeTypeString))
                return (EmployeeType)Enum.Parse(typeof(EmployeeType), employeeTypeString.ToUpper());
        } catch (Exception e) {
            Debug.LogError("Cannot parse " + "EmployeeType" + " " + e.Message);
        }
        Debug.LogError("Cannot parse " + "EmployeeType" + " " + employeeTypeString);
        return EmployeeType.ANALYST;
    }

    /// <summary>
    /// Active employees take tasks or daily charges and may be hired up to three times; passive ones
    /// work on their own and are hired once.
    /// </summary>
    public static bool IsActive(this EmployeeType employeeType)
    {
        switch (employeeType) {
            case EmployeeType.EXPERT:
            case EmployeeType.RESTORER:
            case EmployeeType.BRAINWASHER:
            case EmployeeType.FORGER:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// A new list on every call, in declaration order, so callers may remove entries from it.
    /// </summary>
    public static List<EmployeeType> GetEmployeeTypeList(bool active)
    {
        List<EmployeeType> employeeTypeList = new List<EmployeeType>();
        foreach (EmployeeType employeeType in Enum.GetValues(typeof(EmployeeType)))
        {
            if (employeeType.IsActive() == active) employeeTypeList.Add(employeeType);
        }
        return employeeTypeList;
    }

    /// <summary>
    /// The player skill that this type raises by its level, or null for types that raise none.
    /// </summary>
    public static PlayerSkill? GetPlayerSkillBoost(EmployeeType employeeType)
    {
        switch (employeeType) {
            case EmployeeType.ANALYST: return PlayerSkill.COMPETENCE;
            case EmployeeType.CLERK: return PlayerSkill.CHARISMA;
            case EmployeeType.LUCKY_GUY: return PlayerSkill.LUCK;
            case EmployeeType.PROFILER: return PlayerSkill.INSIGHT;
            default: return null;
        }
    }

    public static long GetEmployeeTaskCost(EmployeeType employeeType, Item item)
    {
        return GetEmployeeTaskCost(employeeType, item, item.FinalPrice);
    }

    /// <summary>
    /// The forger's cost is taken on the price the item had before forging, passed as
    /// originalPrice.
    /// </summary>
    public static long GetEmployeeTaskCost(EmployeeType employeeType, Item item, long originalPrice)
    {
        switch (employeeType) {
            case EmployeeType.EXPERT:
                return Utils.GetPercentagePrice(item.FinalPrice, EXPERT_TASK_COST_PERCENTAGE);
            case EmployeeType.RESTORER:
                return Utils.GetPercentagePrice(item.FinalPrice, RESTORER_TASK_COST_PERCENTAGE);
            case EmployeeType.FORGER:
                return Utils.GetPercentagePrice(originalPrice, FORGER_TASK_COST_PERCENTAGE);
            case EmployeeType.TREASURE_HUNTER:
                return Utils.GetPercentagePrice(item.FinalPrice, TREASURE_HUNTER_ITEM_COST_PERCENTAGE);
            default:
                Debug.LogError("GetEmployeeTaskCost: EmployeeType " + employeeType.ToString() + " has no task");
                return 0;
        }
    }

    public static bool CheckForExpertHiddenTreasure(EmployeeType employeeType, int level)
    {
        return employeeType == EmployeeType.EXPERT && Utils.ProbabilityCheck(EXPERT_HIDDEN_TREASURE_PROBABILITY_PER_LEVEL * level);
    }

    /// <summary>
    /// The chance that an expert's quick estimate also unmasks a fake.
    /// </summary>
    public static bool ExpertQuickEstimateCheckFake()
    {
        return Utils.ProbabilityCheck(EXPERT_QUICK_ESTIMATE_FAKE_PROBABILITY);
    }

    public static bool CheckTreasureHunterMissionSuccess(EmployeeType employeeType, int level)
    {
        return employeeType == EmployeeType.TREASURE_HUNTER && Utils.ProbabilityCheck(GetTreasureHunterSuccessProbability(level));
    }

    private static float GetTreasureHunterSuccessProbability(int level)
    {
        return TREASURE_HUNTER_BASE_SUCCESS_PROBABILITY + TREASURE_HUNTER_SUCCESS_PROBABILITY_PER_LEVEL * level;
    }

    /// <summary>
    /// Counted from today: a level 1 hunter hired on day 10 reports on day 17.
    /// </summary>
    public static int GetNextTreasureHunterMissionDay(int today, int level)
    {
        return today + TREASURE_HUNTER_MISSION_BASE_DAYS - level;
    }

    public static float GetAdvertiserCustomerBonus(int level)
    {
        return ADVERTISER_CUSTOMER_BONUS_PER_LEVEL * level;
    }

    public static float GetBouncerImpatientModifier(int level)
    {
        return BOUNCER_IMPATIENT_MODIFIER_PER_LEVEL * level;
    }

    public static string GetName(this EmployeeType employeeType)
    {
        return LocalizationManager.Instance.GetTextByKey("employeeType" + TextService.Capitalize(employeeType.ToString().ToLower()));
    }

    public static string GetDescription(EmployeeType employeeType)
    {
        return LocalizationManager.Instance.GetTextByKey("employeeTypeDescription" + TextService.Capitalize(employeeType.ToString().ToLower()));
    }

    /// <summary>
    /// The requirement label of an employee condition, for example "[Expert: 2]" once bracketed by
    /// the caller.
    /// </summary>
    public static string GetNameAndLevel(EmployeeType employeeType, int level)
    {
        return TextService.GetLabelAndValue(GetName(employeeType), level.ToString(), negative: false, detailed: false);
    }

    /// <summary>
    /// What an employee of this type and level does, as "label: value"; a colorHex such as
    /// "#323232" colours the label.
    /// </summary>
    public static string GetDetails(EmployeeType employeeType, int level, string colorHex = "")
    {
        string label = LocalizationManager.Instance.GetTextByKey("employeeTypeDetails" + TextService.Capitalize(employeeType.ToString().ToLower()));
        if (!string.IsNullOrEmpty(colorHex)) label = "<color=" + colorHex + ">" + label + "</color>";
        return TextService.GetLabelAndValue(label, GetLevelValueText(employeeType, level), negative: false, detailed: true);
    }

    public static string GetDescriptionWithDetails(EmployeeType employeeType, string fullName, int level, string colorHex = "")
    {
        return fullName + "\n\n" + GetDescription(employeeType) + "\n\n" + GetDetails(employeeType, level, colorHex);
    }

    private static string GetLevelValueText(EmployeeType employeeType, int level)
    {
        switch (employeeType) {
            case EmployeeType.ANALYST:
            case EmployeeType.CLERK:
            case EmployeeType.LUCKY_GUY:
            case EmployeeType.PROFILER:
                return "+" + Employee.GetPlayerSkillBoostValue(employeeType, level);
            case EmployeeType.ADVERTISER:
                return "+" + Utils.FloatToPercentageString(GetAdvertiserCustomerBonus(level));
            case EmployeeType.BOUNCER:
                return Utils.FloatToPercentageString(GetBouncerImpatientModifier(level));
            case EmployeeType.EXPERT:
            case EmployeeType.BRAINWASHER:
                return Employee.GetChargesPerDay(employeeType, level).ToString();
            case EmployeeType.RESTORER:
            case EmployeeType.FORGER:
                return TextService.GetActualValueOnTotalValue(level, (int)EmployeeLevel.Level3);
            case EmployeeType.TREASURE_HUNTER:
                return Utils.FloatToPercentageString(GetTreasureHunterSuccessProbability(level));
            default:
                return level.ToString();
        }
    }
}
