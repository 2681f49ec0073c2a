/*
 * Rolls an item's condition from fame-dependent probability bands, optionally limited to a minimum
 * and a maximum condition. Each band is a base share plus a per-fame shift that moves odds from
 * TERRIBLE and BAD toward GOOD and VERY_GOOD. The bands are walked cumulatively, in enum value
 * order, against one random roll.
 */
using UnityEngine;

public static class ItemConditionGeneratorService
{
    /// <summary>
    /// Generates a condition using weights depending on fame level.
    /// </summary>
    /// <param name="minimumItemCondition"></param>
    /// <param name="maximumItemCondition"></param>
    /// <returns>Data struct of a generated item condition</returns>
    public static ItemCondition GenerateItemCondition(FameLevel fameLevel, ItemCondition? minimumItemCondition = null, ItemCondition? maximumItemCondition = null)
    {
        // Bounds are only cross-checked when both are given. Equal bounds return directly, and
        // inverted bounds log and return the maximum.
        if (minimumItemCondition != null && maximumItemCondition != null)
        {
            if (minimumItemCondition == maximumItemCondition) return (ItemCondition)minimumItemCondition;
            if (minimumItemCondition > maximumItemCondition)
            {
                Debug.LogError($"GenerateItemCondition, cannot generate condition: minimumCondition (" +
                    $"{minimumItemCondition.ToString()}) is higher than maximumCondition ({maximumItemCondition.ToString()})");
                return (ItemCondition)maximumItemCondition;
            }
        }

        // A condition below the minimum is skipped but still adds its band, so its share falls to
        // the first allowed condition. Reaching the maximum returns it, so it absorbs every band
        // above. For example, at fame 1 with minimum BAD, a roll of 0.2 passes TERRIBLE's skipped
        // 0.3 and lands on BAD, whose end is 0.75.
        float randomValue = Random.value;
        float probabilityEnd = 0;
        foreach (ItemCondition condition in System.Enum.GetValues(typeof(ItemCondition)))
        {
            float probabilityRange = GetProbabilityRange(condition, fameLevel);

            probabilityEnd += probabilityRange;
            if (minimumItemCondition != null && condition < minimumItemCondition)
            {
                continue;
            }
            if (maximumItemCondition != null && condition == maximumItemCondition)
            {
                return (ItemCondition)maximumItemCondition; //max probability range
            }

            if (Utils.ProbabilityCheck(randomValue, probabilityEnd))
            {
                return condition;
            }
        }

        throw new UnityException($"The random value {randomValue} has no ItemCondition equivalent");
    }
    /// <summary>
    /// The base shares sum to 1.0 and the per-fame shifts cancel out, so the bands keep summing to
    /// 1. At fame 5 the factor is 4: TERRIBLE 0.16, BAD 0.27, GOOD 0.38, VERY_GOOD 0.19.
    /// </summary>
    private static float GetProbabilityRange(ItemCondition itemCondition, FameLevel fameLevel)
    {
        float basePropabilityRange = GetBaseProbabilityRange(itemCondition);
        float fameMultiplier = GetProgressionModifier(itemCondition, fameLevel);
        float finalPropabilityRange = basePropabilityRange + fameMultiplier;

        return finalPropabilityRange;
    }

    private static float GetBaseProbabilityRange(ItemCondition itemCondition)
    {
        switch (itemCondition)
        {
            case ItemCondition.TERRIBLE:
                return 0.3f;

            case ItemCondition.BAD:
                return 0.45f;

            case ItemCondition.GOOD:
                return 0.2f;

            case ItemCondition.VERY_GOOD:
                return 0.05f;

            default:
                throw new UnityException($"ItemCondition {itemCondition.ToString()} has no base probability range");
        }
    }

    private static float GetProgressionModifier(ItemCondition itemCondition, FameLevel fameLevel)
    {
        float modifier = 0;
        switch (itemCondition)
        {
            case ItemCondition.TERRIBLE:
                modifier = -0.035f;
                break;

            case ItemCondition.BAD:
                modifier = -0.045f;
                break;

            case ItemCondition.GOOD:
                modifier = +0.045f;
                break;

            case ItemCondition.VERY_GOOD:
                modifier = +0.035f;
                break;

            default: throw new UnityException($"ItemCondition {itemCondition.ToString()} has no progression modifier");
        }

        // The shift grows linearly from zero at fame 1.
        return modifier * ((int)fameLevel - 1);
    }

    /// <summary>
    /// Logs the cumulative band ends the unbounded roll uses, for example 0.3, 0.75, 0.95 and 1.0
    /// at fame 1.
    /// </summary>
    public static void LogQualityRanges(FameLevel fameLevel)
    {
        float terribleProbability = GetProbabilityRange(ItemCondition.TERRIBLE, fameLevel);
        float badProbability = terribleProbability + GetProbabilityRange(ItemCondition.BAD, fameLevel);
        float goodProbability = badProbability + GetProbabilityRange(ItemCondition.GOOD, fameLevel);
        float veryGoodProbability = goodProbability + GetProbabilityRange(ItemCondition.VERY_GOOD, fameLevel);

        Debug.Log($"Probability for level {fameLevel.ToString()}:\n" +
            $"terribleProbability = {terribleProbability}\n" +
            $"badProbability = {badProbability}\ngoodProbability = {goodProbability}" +
            $"\nveryGoodProbability = {veryGoodProbability}");
    }
}
