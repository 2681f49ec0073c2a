/*
 * Draws item and special-feature rarities for a fame level by walking the Rarity values and
 * comparing one random draw against a running sum of per-rarity probabilities. The two public
 * generators differ only in which probability table GenerateRarity consults. Both tables start
 * from the same base values and shift them linearly with the fame level, with fixed overrides for
 * RARE at some levels. Optional minimum and maximum bounds restrict which rarity can come back,
 * and LogRarityRangesForLevel prints one table's six values for a level.
 */
using System;
using UnityEngine;

public static class RarityGeneratorService
{
    public static Rarity GenerateSpecialFeatureRarity(FameLevel fameLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        return GenerateRarity(fameLevel, false, minimumRarity, maximumRarity);
    }

    public static Rarity GenerateItemRarity(FameLevel fameLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        return GenerateRarity(fameLevel, true, minimumRarity, maximumRarity);
    }

    /// <summary>
    /// When both bounds are equal, that rarity is returned without drawing, and an inverted pair
    /// logs an error and returns the maximum. Otherwise the rarities are walked in enum order, the
    /// draw is compared with ProbabilityCheck against the cumulative sum, and the first allowed
    /// rarity that passes is returned.
    /// </summary>
    private static Rarity GenerateRarity(FameLevel fameLevel, bool isItem, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        float randomNumber, probabilitySum;

        if (minimumRarity != null && maximumRarity != null)
        {
            if (minimumRarity == maximumRarity)
                return (Rarity)minimumRarity;
            if (minimumRarity > maximumRarity)
            {
                Debug.LogError("GenerateItemRarity, cannot generate rarity: minimumRarity (" + minimumRarity + ") is higher than maximum rarity (" + maximumRarity + ")");
                return (Rarity)maximumRarity;
            }
        }

        randomNumber = UnityEngine.Random.value;
        probabilitySum = 0;
        foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
        {
            var rarityProbability = isItem ? GetItemRarityProbability(fameLevel, rarity) : GetSpecialFeatureRarityProbability(fameLevel, rarity);
            // The sum grows for every rarity, including those below minimumRarity that can never
            // be returned. Each allowed rarity is therefore tested against the total of all
            // rarities up to it, not only of the allowed ones.
            probabilitySum += rarityProbability;

            if (minimumRarity == null || rarity >= minimumRarity)
            {
                // Reaching the maximum returns it without a check, so any probability above the
                // maximum goes to the maximum.
                if (maximumRarity != null && rarity == maximumRarity)
                    return (Rarity)maximumRarity;

                if (Utils.ProbabilityCheck(randomNumber, probabilitySum))
                    return rarity;
            }
        }

        // Reached only when no allowed rarity passed ProbabilityCheck and no maximum was met
        // during the walk.
        throw new UnityException("GenerateRarity: The random value " + randomNumber + " has no rarity equivalent, isItem = " + isItem);
    }

    /// <summary>
    /// Computes base + perLevel * (fameLevel as int - 1) and floors results below 0.001 to 0. The
    /// per-level steps sum to zero (-0.12 - 0.07 + 0.07 + 0.07 + 0.035 + 0.015), so the six values
    /// total 1 as long as neither the floor nor a RARE override applies. Example at int level 3:
    /// COMMON 0.36, UNCOMMON 0.21, RARE 0.19, EPIC 0.14, LEGENDARY 0.07, MYTHIC 0.03.
    /// </summary>
    private static float GetItemRarityProbability(FameLevel fameLevel, Rarity rarity)
    {
        float baseProbability;
        switch (rarity)
        {
            case Rarity.COMMON:
                baseProbability = 0.6f;
                break;
            case Rarity.UNCOMMON:
                baseProbability = 0.35f;
                break;
            case Rarity.RARE:
                baseProbability = 0.05f;
                break;
            case Rarity.EPIC:
            case Rarity.LEGENDARY:
            case Rarity.MYTHIC:
                baseProbability = 0f;
                break;
            default:
                throw new UnityException("GetItemRarityProbability: Rarity " + rarity + " has no startingValue");
        }

        float probabilityIncreasePerLevel;
        switch (rarity)
        {
            case Rarity.COMMON:
                probabilityIncreasePerLevel = -0.12f;
                break;
            case Rarity.UNCOMMON:
                probabilityIncreasePerLevel = -0.07f;
                break;
            case Rarity.RARE:
                // For EXPERT, MASTER and GRANDMASTER, RARE returns a fixed value at once, skipping
                // both the linear formula and the floor.
                switch (fameLevel)
                {
                    case FameLevel.EXPERT:
                        return 0.28f;
                    case FameLevel.MASTER:
                        return 0.16f;
                    case FameLevel.GRANDMASTER:
                        return 0.04f;
                    default:
                        probabilityIncreasePerLevel = (0.07f);
                        break;
                }
                break;
            case Rarity.EPIC:
                probabilityIncreasePerLevel = (0.07f);
                break;
            case Rarity.LEGENDARY:
                probabilityIncreasePerLevel = (0.035f);
                break;
            case Rarity.MYTHIC:
                probabilityIncreasePerLevel = (0.015f);
                break;
            default:
                throw new UnityException("GetItemRarityProbability: Rarity " + rarity + " has no levelModifier");
        }

        var probability = baseProbability + probabilityIncreasePerLevel * ((int)fameLevel - 1);
        // Sets values that the negative steps push below 0.001 to exactly 0; COMMON reaches this
        // from an int level of 6.
        if (probability < 0.001f)
            return 0f;
        return probability;
    }

    /// <summary>
    /// Same shape as GetItemRarityProbability, with smaller steps that also sum to zero (-0.1 -
    /// 0.05 + 0.07 + 0.055 + 0.025 + 0). Example at int level 3: COMMON 0.4, UNCOMMON 0.25, RARE
    /// 0.19, EPIC 0.11, LEGENDARY 0.05, MYTHIC 0.
    /// </summary>
    private static float GetSpecialFeatureRarityProbability(FameLevel fameLevel, Rarity rarity)
    {
        float baseProbability;
        switch (rarity)
        {
            case Rarity.COMMON:
                baseProbability = 0.6f;
                break;
            case Rarity.UNCOMMON:
                baseProbability = 0.35f;
                break;
            case Rarity.RARE:
                baseProbability = 0.05f;
                break;
            case Rarity.EPIC:
            case Rarity.LEGENDARY:
            case Rarity.MYTHIC:
                baseProbability = 0f;
                break;
            default:
                throw new UnityException("GetSpecialFeatureRarityProbability: Rarity " + rarity + " has no startingValue");
        }

        float probabilityIncreasePerLevel;
        switch (rarity)
        {
            case Rarity.COMMON:
                probabilityIncreasePerLevel = (-0.1f);
                break;
            case Rarity.UNCOMMON:
                probabilityIncreasePerLevel = (-0.05f);
                break;
            case Rarity.RARE:
                // Only MASTER and GRANDMASTER override RARE here; EXPERT follows the formula.
                switch(fameLevel)
                {
                    case FameLevel.MASTER:
                        return 0.44f;
                    case FameLevel.GRANDMASTER:
                        return 0.36f;
                    default:
                        probabilityIncreasePerLevel = (0.07f);
                        break;
                }
                break;
            case Rarity.EPIC:
                probabilityIncreasePerLevel = (0.055f);
                break;
            case Rarity.LEGENDARY:
                probabilityIncreasePerLevel = (0.025f);
                break;
            case Rarity.MYTHIC:
                // With base 0 and step 0, MYTHIC adds nothing to the running sum for special
                // features at any level.
                probabilityIncreasePerLevel = (0f);
                break;
            default:
                throw new UnityException("GetSpecialFeatureRarityProbability: Rarity " + rarity + " has no levelModifier");
        }

        var probability = baseProbability + probabilityIncreasePerLevel * ((int)fameLevel - 1);
        if (probability < 0.001f)
            return 0f;
        return probability;
    }

    /// <summary>
    /// Logs the six probabilities that one table gives for a level. It uses the same lookups as
    /// GenerateRarity, so the logged values include the RARE overrides and the floor to 0.
    /// </summary>
    public static void LogRarityRangesForLevel(FameLevel fameLevel, bool isItem)
    {
	    var commonProbability    = isItem ? GetItemRarityProbability(fameLevel, Rarity.COMMON)    : GetSpecialFeatureRarityProbability(fameLevel, Rarity.COMMON);
	    var uncommonProbability  = isItem ? GetItemRarityProbability(fameLevel, Rarity.UNCOMMON)  : GetSpecialFeatureRarityProbability(fameLevel, Rarity.UNCOMMON);
	    var rareProbability      = isItem ? GetItemRarityProbability(fameLevel, Rarity.RARE)      : GetSpecialFeatureRarityProbability(fameLevel, Rarity.RARE);
	    var epicProbability      = isItem ? GetItemRarityProbability(fameLevel, Rarity.EPIC)      : GetSpecialFeatureRarityProbability(fameLevel, Rarity.EPIC);
	    var legendaryProbability = isItem ? GetItemRarityProbability(fameLevel, Rarity.LEGENDARY) : GetSpecialFeatureRarityProbability(fameLevel, Rarity.LEGENDARY);
	    var mythicProbability    = isItem ? GetItemRarityProbability(fameLevel, Rarity.MYTHIC)    : GetSpecialFeatureRarityProbability(fameLevel, Rarity.MYTHIC);

	    Debug.Log("Rarity Probability for " + (isItem ? "item" : "specialFeature") + " for level " + fameLevel +
	            ":\ncommonProbability = " + commonProbability +
	            "\nuncommonProbability = " + uncommonProbability +
	            "\nrareProbability = " + rareProbability+
	            "\nepicProbability = " + epicProbability +
	            "\nlegendaryProbability = " + legendaryProbability +
	            "\nmythicProbability = " + mythicProbability);
    }
}
