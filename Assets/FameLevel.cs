/*
 * Turns fame points into one of nine ordered fame levels and derives cash amounts from a level.
 * GetFameLevelFromFamePoints scans from the highest level down against per-level minimum
 * thresholds. GetLevelCash scales a per-level base amount by a percentage, and GetMaximumLoan uses
 * it with a fixed percentage except at NOVICE. Display strings come from LocalizationManager.
 */
using UnityEngine;
using System;
using Localization;

public enum FameLevel
{
    /// <summary>
    /// Starting at 1 keeps the values contiguous from 1 to 9, which the descending loop and the
    /// level-minus-one array index both depend on.
    /// </summary>
    NOVICE = 1,
    BEGINNER,
    APPRENTICE,
    TALENTED,
    REGULAR,
    EXPERIENCED,
    EXPERT,
    MASTER,
    GRANDMASTER
}

public static class FameLevelMethods
{
    private const int MAXIMUM_SKILL_POINTS = 36;
    private const int MAXIMUM_SHOP_POINTS = 19;
    /// <summary>
    /// Adds up to 55, which is above the GRANDMASTER threshold of 46.
    /// </summary>
    public const int MAXIMUM_FAME_POINTS = MAXIMUM_SKILL_POINTS + MAXIMUM_SHOP_POINTS;
    /// <summary>
    /// The thresholds must rise with the level, because the descending scan returns the first level
    /// whose minimum is met.
    /// </summary>
    private const int MINIMUM_NOVICE_POINTS = 0;
    private const int MINIMUM_BEGINNER_POINTS = 5;
    private const int MINIMUM_APPRENTICE_POINTS = 8;
    private const int MINIMUM_TALENTED_POINTS = 12;
    private const int MINIMUM_REGULAR_POINTS = 17;
    private const int MINIMUM_EXPERIENCED_POINTS = 23;
    private const int MINIMUM_EXPERT_POINTS = 30;
    private const int MINIMUM_MASTER_POINTS = 38;
    private const int MINIMUM_GRANDMASTER_POINTS = 46;
    
    ///<summary>Is multiplied by a percentage to get the cash rewards for each level. Position corresponds to level - 1.</summary>
    private static readonly long[] LEVEL_CASH_VALUES = new long[] { 800, 10000, 45000, 120000, 300000, 700000, 1300000, 2500000, 5000000 };
    
    private static int MAXIMUM_LOAN_LEVEL_CASH_PERCENTAGE = 300;
    private static long MAXIMUM_LOAN_NOVICE_OVERRIDE = 5000;

    public static FameLevel ParseFameLevel(string fameLevelString)
    {
        try
        {
            // ToUpper makes matching case-insensitive. Any failure falls through to the log and
            // NOVICE, and a parse exception logs twice.
            if (!string.IsNullOrEmpty(fameLevelString)) return (FameLevel)Enum.Parse(typeof(FameLevel), fameLevelString.ToUpper());
        }
        catch (Exception ex)
        {
            Debug.LogError("Cannot parse ReputationLevel " + ex.Message);
        }
        Debug.LogError("Cannot parse ReputationLevel " + fameLevelString);
        return FameLevel.NOVICE;
    }

    public static string GetEnumName()
    {
        return TextService.Capitalize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("fameLevel"));
    }

    public static string GetEnumHelpText()
    {
        return TextService.Capitalize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("fameLevelHelp"));
    }

    ///<summary>Returns the localized name of that fame level.</summary>
    public static string GetName(this FameLevel fameLevel)
    {
        // The key is "fameLevel" followed by the lowercased enum name passed through
        // TextService.Capitalize.
        return MonoSingleton<LocalizationManager>.Instance.GetTextByKey("fameLevel" + TextService.Capitalize(fameLevel.ToString().ToLower()));
    }

    public static int GetMinimumPointsForLevel(this FameLevel fameLevel)
    {
        switch (fameLevel)
        {
            case FameLevel.NOVICE: return MINIMUM_NOVICE_POINTS;
            case FameLevel.BEGINNER: return MINIMUM_BEGINNER_POINTS;
            case FameLevel.APPRENTICE: return MINIMUM_APPRENTICE_POINTS;
            case FameLevel.TALENTED: return MINIMUM_TALENTED_POINTS;
            case FameLevel.REGULAR: return MINIMUM_REGULAR_POINTS;
            case FameLevel.EXPERIENCED: return MINIMUM_EXPERIENCED_POINTS;
            case FameLevel.EXPERT: return MINIMUM_EXPERT_POINTS;
            case FameLevel.MASTER: return MINIMUM_MASTER_POINTS;
            case FameLevel.GRANDMASTER: return MINIMUM_GRANDMASTER_POINTS;
            // Reached only by values cast outside the declared members.
            default: Debug.LogError("GetMinimumPointsForLevel for unknown FameLevel: " + fameLevel.ToString()); return -1;
        }
    }
    
    public static FameLevel GetFameLevelFromFamePoints(int famePoints)
    {
        // For example, 20 points fails GRANDMASTER through EXPERIENCED and returns REGULAR at its
        // minimum of 17. Negative points match nothing and end in NOVICE.
        for (int i = ((int)FameLevel.GRANDMASTER); i >= ((int)FameLevel.NOVICE); i--)
        {
            if (famePoints >= ((FameLevel)i).GetMinimumPointsForLevel()) return (FameLevel)i;
        }
        Debug.LogError("Unknown FameLevel for fame points: " + famePoints.ToString());
        return FameLevel.NOVICE;
    }

    ///<summary>Cash amount for the level, scaled by a percentage.</summary>
    public static long GetLevelCash(this FameLevel level, int percentage)
    {
        // With NOVICE as 1 the index is 0, giving the base 800. Levels outside 1 to 9 throw
        // IndexOutOfRangeException.
        return (Utils.RoundToLong(Utils.PercentageToFloat(percentage) * LEVEL_CASH_VALUES[((int)level) - 1]));
    }

    ///<summary>The maximum loan available at that level.</summary>
    public static long GetMaximumLoan(this FameLevel level)
    {
        // NOVICE returns the fixed 5000 instead of a percentage of its 800 base.
        if (level == FameLevel.NOVICE) return MAXIMUM_LOAN_NOVICE_OVERRIDE;
        return level.GetLevelCash(MAXIMUM_LOAN_LEVEL_CASH_PERCENTAGE);
    }
}
