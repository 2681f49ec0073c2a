// Stands in for the third-party asset script RandomFromDistribution: a small working replacement
// written from its callers (a weighted choice and a normal draw in a range), on UnityEngine.Random.
using System;
using System.Collections.Generic;

public static class RandomFromDistribution
{
    /// <summary>
    /// How sure the draw is to fall inside the range before clamping: the range's half-width is
    /// this many standard deviations, so a higher level keeps the draw closer to the middle.
    /// </summary>
    public enum ConfidenceLevel_e { _80, _90, _95, _98, _99, _998, _999 }

    private static readonly float[] Z_VALUES = { 1.2816f, 1.6449f, 1.96f, 2.3263f, 2.5758f, 3.0902f, 3.2905f };

    /// <summary>
    /// Returns a 0-based index drawn with probability proportional to its weight: 7, 2, 1 gives
    /// index 0 70% of the time.
    /// </summary>
    public static int RandomChoiceFollowingDistribution(List<float> weights)
    {
        float total = 0f;
        foreach (float weight in weights) total += weight;

        float draw = UnityEngine.Random.Range(0f, total);
        float cumulative = 0f;
        int lastPositive = 0;
        for (int i = 0; i < weights.Count; i++)
        {
            if (weights[i] <= 0f) continue;
            cumulative += weights[i];
            lastPositive = i;
            if (draw < cumulative) return i;
        }
        // Only a draw equal to the total gets here.
        return lastPositive;
    }

    /// <summary>
    /// A normal draw centred on the middle of [min, max], clamped to the range.
    /// </summary>
    public static float RandomRangeNormalDistribution(long min, long max, ConfidenceLevel_e confidenceLevel)
    {
        float mean = (min + max) / 2f;
        float sigma = (max - min) / 2f / Z_VALUES[(int)confidenceLevel];

        // Box-Muller; u1 must stay above 0 for the logarithm.
        float u1 = 1f - UnityEngine.Random.value;
        while (u1 <= 0f) u1 = 1f - UnityEngine.Random.value;
        float u2 = UnityEngine.Random.value;
        float standardNormal = (float)(Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2));

        return Math.Clamp(mean + sigma * standardNormal, (float)min, (float)max);
    }
}
