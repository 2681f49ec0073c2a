/*
 * Static helpers used across the game: text formatting of collections, arithmetic on a calendar of
 * 7-day weeks and 28-day months counted from day 1, probability rolls on Unity's random generator,
 * and rounding of prices to a stepped increment ladder. Price estimation chains these: a skill
 * check decides whether any estimate is given, then a value is drawn from a normal distribution
 * between competence-scaled bounds and rounded up to the next price increment. Other sections
 * cover number conversion, platform detection through Application.platform, deep copies through
 * binary serialization, wrapping list indices, clock strings and a test-nickname lookup. The class
 * holds no fields, so the methods share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class Utils {
    public static string ArrayToString(object[] array) {
        // Null and empty arrays both give a fixed marker instead of an empty string; otherwise
        // elements are joined by their ToString with commas and no spaces.
        if (array == null || array.Length == 0)
            return "*EMPTY*";

        return string.Join(",", array);
    }

    public static string ListToString<T>(IList<T> list) {
        // An empty list gives "{}"; a null list throws from Select.
        return "{" + string.Join(",", list.Select(k => k.ToString()).ToArray()) + "}";
    }

    public static string DictionaryToString<TKey, TValue>(IDictionary<TKey, TValue> dictionary) {
        // Pairs render as Key=Value separated by a comma and a space, e.g. {a=1, b=2}, in the
        // dictionary's enumeration order.
        return "{" + string.Join(", ", dictionary.Select(kv => kv.Key + "=" + kv.Value).ToArray()) + "}";
    }

    // --------------------------------------------- Calendar management ---------------------------------------------

    public static int GetWeekNumber(int day) {
        // Days are 1-based, so days 1 to 7 are week 1 and day 8 gives 8/7 = 1.14, rounded up to
        // week 2; day 0 gives week 0.
        return Mathf.CeilToInt(day / 7f);
    }

    public static int GetMonthNumber(int day) {
        // Months are a fixed 28 days: day 28 is month 1 and day 29 is month 2.
        return Mathf.CeilToInt(day / 28f);
    }

    public static int GetDayOfWeekNumber(int day) {
        // Maps to 1..7 rather than 0..6, so a multiple of 7 such as day 14 is weekday 7, not 0.
        return day % 7 == 0 ? 7 : day % 7;
    }

    public static int GetWeekOfMonthNumber(int day) {
        // Works from the 1..28 day of the month: day 36 is day 8 of month 2, which falls in week
        // 2.
        return GetWeekNumber(GetDayOfMonthNumber(day));
    }

    public static int GetDaysToEndOfWeek(int day) {
        // Today is not counted, so a weekday of 7 gives 0.
        return 7 - GetDayOfWeekNumber(day);
    }

    public static bool IsFirstDayOfWeek(int day) {
        return GetDayOfWeekNumber(day) == 1;
    }

    public static bool IsLastDayOfWeek(int day) {
        return GetDayOfWeekNumber(day) == 7;
    }

    public static int GetNextFirstDayOfWeek(int day) {
        // Day 10 is weekday 3, so 10 + (8 - 3) = 15, which is weekday 1; from a first day such as
        // 8 it moves a full week to 15.
        return day + (7 + 1 - GetDayOfWeekNumber(day));
    }

    public static bool IsFirstDayOfMonth(int day) {
        return GetDayOfMonthNumber(day) == 1;
    }

    public static bool IsLastDayOfMonth(int day) {
        return GetDayOfMonthNumber(day) == 28;
    }

    public static int GetDayOfMonthNumber(int day) {
        // Same 1-based wrap as the weekday, over 28 days: day 56 is 28 and day 57 is 1.
        return day % 28 == 0 ? 28 : day % 28;
    }

    // --------------------------------------------- Randomness management ---------------------------------------------

    public static bool ProbabilityCheck(float probability) {
        return ProbabilityCheck(UnityEngine.Random.value, probability);
    }

    public static bool CoinToss() {
        // The integer Range excludes its upper bound, so the result is 0 or 1 with equal odds.
        return UnityEngine.Random.Range(0, 2) == 1;
    }

    public static bool ProbabilityCheck(float randomValue, float probability) {
        // With these guards a roll of exactly 0 cannot pass a probability of 0.00005, and a roll
        // of 1 cannot fail one of 0.99995.
        if (probability <= 0.0001f)
            return false;

        if (probability >= 0.9999f)
            return true;

        // For a uniform roll in [0,1], passing at or below the probability gives that chance of
        // success.
        return randomValue <= probability;
    }

    public static int GetRandomIndexForList(int listSize) {
        // Size 0 yields 0, which is not a valid index, so callers must check for an empty list
        // first.
        if (listSize == 0)
            return 0;

        return UnityEngine.Random.Range(0, listSize);
    }

    public static int GetRandomIndexForTable(int tableSize) {
        if (tableSize == 0)
            return 0;

        // Tables are 1-based here: Range(1, size + 1) yields 1..size, e.g. 1..6 for size 6.
        return UnityEngine.Random.Range(1, tableSize + 1);
    }

    // --------------------------------------------------- CURRENCY management ---------------------------------------------------

    private static long GetPriceIncrementValue(long price) {
        // The step repeats 1, 2, 5 per power of ten: below 100 prices move by 1, 100–199 by 2,
        // 200–499 by 5, 500–999 by 10, and from 500,000,000 up the step stays at 10,000,000;
        // negative prices fall in the first band.
        if (price < 100)
            return 1;

        if (price < 200)
            return 2;

        if (price < 500)
            return 5;

        if (price < 1000)
            return 10;

        if (price < 2000)
            return 20;

        if (price < 5000)
            return 50;

        if (price < 10000)
            return 100;

        if (price < 20000)
            return 200;

        if (price < 50000)
            return 500;

        if (price < 100000)
            return 1000;

        if (price < 200000)
            return 2000;

        if (price < 500000)
            return 5000;

        if (price < 1000000)
            return 10000;

        if (price < 2000000)
            return 20000;

        if (price < 5000000)
            return 50000;

        if (price < 10000000)
            return 100000;

        if (price < 20000000)
            return 200000;

        if (price < 50000000)
            return 500000;

        if (price < 100000000)
            return 1000000;

        if (price < 200000000)
            return 2000000;

        if (price < 500000000)
            return 5000000;

        return 10000000;
    }

    public static long GetPriceRoundedByIncrement(long price, bool eccess = true) {
        // Price 1234 has step 20 and rest 14, so rounding up gives 1240 and rounding down 1220;
        // exact multiples come back unchanged.
        long priceIncrement = GetPriceIncrementValue(price);

        long rest = price % priceIncrement;
        return rest == 0 ? price : eccess ? (price + (priceIncrement - rest)) : (price - rest);
    }

    public static long GetIncrementToIncreasePrice(long price) {
        return GetPriceIncrementValue(price);
    }

    public static long GetDecrementToDecreasePrice(long price) {
        // Reading the band at price - 1 makes a decrease from a band boundary use the lower band's
        // step: from 1000 the step is 10, giving 990, rather than 20.
        return -GetPriceIncrementValue(price - 1);
    }

    // ------------------------------------------ Price estimation --------------------------------------------

    private static bool EstimatePriceCheck(Rarity itemRarity, int competence, bool isAuction) {
        // The chance is a base value plus a bonus per competence point, minus a penalty per step
        // of the Rarity enum's integer value, minus an extra penalty for auctions; through
        // ProbabilityCheck a total of 0.0001 or less always fails and 0.9999 or more always
        // passes.
        return ProbabilityCheck(PlayerSkillMethods.ESTIMATE_PRICE_CHECK_BASE_PROBABILITY +
                PlayerSkillMethods.ESTIMATE_PRICE_CHECK_COMPETENCE_MODIFIER * competence -
                PlayerSkillMethods.ESTIMATE_PRICE_CHECK_RARITY_MODIFIER * (int)itemRarity -
                (isAuction ? PlayerSkillMethods.ESTIMATE_PRICE_CHECK_AUCTION_MODIFIER : 0f));
    }

    private static float EstimatedPriceMinDeviation(int competence) {
        return PlayerSkillMethods.ESTIMATE_PRICE_MIN_DEVIATION_BASE +
               PlayerSkillMethods.ESTIMATE_PRICE_MIN_DEVIATION_COMPETENCE_MODIFIER * competence;
    }

    private static float EstimatedPriceMaxDeviation(int competence) {
        return PlayerSkillMethods.ESTIMATE_PRICE_MAX_DEVIATION_BASE +
               PlayerSkillMethods.ESTIMATE_PRICE_MAX_DEVIATION_COMPETENCE_MODIFIER * competence;
    }

    private static RandomFromDistribution.ConfidenceLevel_e EstimatedPriceConfidenceLevel(int competence) {
        // Competence below 2, negatives included, keeps the 80 level; the ranges below do not
        // overlap, so at most one overrides it, and 12 or more gets the top level.
        var confidenceLevel = RandomFromDistribution.ConfidenceLevel_e._80;

        if (competence >= 2 && competence < 4) // competenza 2 e 3
            confidenceLevel = RandomFromDistribution.ConfidenceLevel_e._90;

        if (competence >= 4 && competence < 6) // competenza 4 e 5
            confidenceLevel = RandomFromDistribution.ConfidenceLevel_e._95;

        if (competence >= 6 && competence < 8) // competenza 6 e 7
            confidenceLevel = RandomFromDistribution.ConfidenceLevel_e._98;

        if (competence >= 8 && competence < 10) // competenza 8 e 9
            confidenceLevel = RandomFromDistribution.ConfidenceLevel_e._99;

        if (competence >= 10 && competence < 12) // competenza 10 e 11
            confidenceLevel = RandomFromDistribution.ConfidenceLevel_e._998;

        if (competence >= 12) // competenza 12
            confidenceLevel = RandomFromDistribution.ConfidenceLevel_e._999;

        return confidenceLevel;
    }

    private static long EstimatePrice(long itemFinalPrice, int competence) {
        // Both bounds are the final price scaled by a competence-dependent multiplier, e.g. 1000
        // with 0.8 and 1.2 gives 800 and 1200.
        var minEstimatedValue = RoundToLong(itemFinalPrice * EstimatedPriceMinDeviation(competence));
        var maxEstimatedValue = RoundToLong(itemFinalPrice * EstimatedPriceMaxDeviation(competence));
        var confidenceLevelEstimatedPrice = EstimatedPriceConfidenceLevel(competence);

        // The draw is rounded to a whole amount, then rounded up to the price ladder so the
        // estimate looks like a real price.
        var estimatedPrice = RoundToLong(RandomFromDistribution.RandomRangeNormalDistribution(minEstimatedValue, maxEstimatedValue, confidenceLevelEstimatedPrice));
        var estimatedPriceRounded = GetPriceRoundedByIncrement(estimatedPrice);

        return estimatedPriceRounded;
    }

    public static long EstimatePriceForItem(long finalPrice, Rarity finalRarity, int competence, bool isAuction) {
        // A failed check returns 0, which callers must treat as no estimate rather than a price.
        if (!EstimatePriceCheck(finalRarity, competence, isAuction))
            return 0;

        return EstimatePrice(finalPrice, competence);
    }

    public static long EstimatePriceForItemByExpert(long itemFinalPrice) {
        // Skips the check and uses the maximum skill value, so an estimate is always produced.
        return EstimatePrice(itemFinalPrice, PlayerSkillMethods.SKILL_MAXIMUM_VALUE);
    }

    // ------------------------------------ Float, Long and Int management -----------------------------------

    public static long RoundToLong(float floatValue) {
        // Convert rounds to nearest with ties to even, so 2.5 gives 2 and 3.5 gives 4; values
        // outside the long range throw.
        return Convert.ToInt64(floatValue);
    }

    public static long ParseLong(string stringValue) {
        try {
            // A null string converts to 0; text that is not a number or is out of range is logged
            // and also returns 0, so bad input looks like "0".
            return Convert.ToInt64(stringValue);
        } catch (Exception) {
            Debug.LogError($"Can't ParseLong from {stringValue}, returning 0!");
            return 0;
        }
    }

    public static long GetPercentagePrice(long price, int percentage) {
        // Price 250 at 15 percent gives 37.5, which rounds to 38.
        return RoundToLong(price * PercentageToFloat(percentage));
    }

    public static float GetPercetangeOfGain(long buyValue, long sellValue) {
        // Returns a fraction, not a percentage: buy 200 and sell 250 give 0.25; a buy value of 0
        // yields infinity or NaN from float division instead of throwing.
        return (sellValue - (float)buyValue)/buyValue;
    }

    // ------------------------------------ Platform management -----------------------------------

    public static bool IsAndroidPlatform() {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool IsAndroidPlatformOrTarget() {
        // The OrTarget variants return exactly the runtime platform check.
        return IsAndroidPlatform();
    }

    private static string AndroidPlatformName() {
        return RuntimePlatform.Android.ToString();
    }

    public static bool IsIOSPlatform() {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsIOSPlatformOrTarget() {
        return IsIOSPlatform();
    }

    private static string IOSPlatformName() {
        return RuntimePlatform.IPhonePlayer.ToString();
    }

    public static bool IsMobilePlatform() {
        return IsAndroidPlatform() || IsIOSPlatform();
    }

    public static bool IsMobilePlatformOrTarget() {
        return IsAndroidPlatformOrTarget() || IsIOSPlatformOrTarget();
    }

    public static bool IsWindowsPlatformOrTarget() {
        return IsWindowsPlatform();
    }

    public static bool IsWindowsPlatform() {
        return Application.platform == RuntimePlatform.WindowsPlayer;
    }

    private static string WindowsPlatformName() {
        return RuntimePlatform.WindowsPlayer.ToString();
    }

    public static bool IsSwitchPlatformOrTarget() {
        return IsSwitchPlatform();
    }

    public static bool IsSwitchPlatform() {
        return Application.platform == RuntimePlatform.Switch;
    }

    private static string SwitchPlatformName() {
        return RuntimePlatform.Switch.ToString();
    }

    public static string GetPlatformName() {
        // Checks run in the order Android, iOS, Windows, Switch, and names come from the
        // RuntimePlatform enum, e.g. "IPhonePlayer"; any other platform, the editor included, logs
        // an error and returns "unknown".
        if (Utils.IsAndroidPlatformOrTarget())
            return AndroidPlatformName();

        if (Utils.IsIOSPlatformOrTarget())
            return IOSPlatformName();

        if (Utils.IsWindowsPlatformOrTarget())
            return WindowsPlatformName();

        if (Utils.IsSwitchPlatformOrTarget())
            return SwitchPlatformName();

        Debug.LogError("GetPlatformName: Unknown PlatformName");
        return "unknown";
    }

    // ------------------------------------ Value management -----------------------------------

    public static bool BoolFromInt(int value) {
        // Only exactly 1 is true, so 2 or -1 map to false and round-trips with BoolToInt hold only
        // for 0 and 1.
        return value == 1;
    }

    public static int BoolToInt(bool value) {
        return Convert.ToInt32(value);
    }

    public static string FloatToPercentageString(float value) {
        // 0.256 gives "26%"; rounding ties go to even, so 0.125 gives "12%".
        return Mathf.RoundToInt(value * 100).ToString() + "%";
    }

    public static float PercentageToFloat(int value) {
        // Dividing by 100f keeps the fraction, so 15 gives 0.15 rather than 0.
        return value / 100f;
    }

    // ------------------------------- Cloning management ----------------------------------------------

    /// <summary>
    /// This function makes a copy of an object.
    /// The source object must be serializable
    /// </summary>
    /// <typeparam name="T">The type of the object to be cloned</typeparam>
    /// <param name="source">The source object to be cloned</param>
    public static T Clone<T>(T source) {
        // The test is on T, so a null source of a non-serializable type still throws instead of
        // returning default.
        if (!typeof(T).IsSerializable) {
            throw new ArgumentException("Clone accepts only serializable types.");
        }

        if (ReferenceEquals(source, null)) {
            return default(T);
        }

        // Writing the whole object graph to memory and reading it back yields a deep copy; the
        // stream must be rewound before deserializing.
        IFormatter formatter = new BinaryFormatter();
        using (Stream stream = new MemoryStream()) {
            formatter.Serialize(stream, source);
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }

    // ------------------------------------------ List management -----------------------------------------------

    public static int OtherElementIndex(int currentIndex, int listCount, bool increase) {
        // With 5 items, forward from 4 wraps to 0 and backward from 0 wraps to 4.
        int index = increase ? currentIndex + 1 : currentIndex - 1;
        if (index >= listCount)
            return 0; // index sforato, torna a 0.

        if (index < 0)
            return listCount - 1; // ultimo elemento della lista.

        return index;
    }

    // ------------------------------------------ Clock Utils -----------------------------------------------

    public static string ConvertSecondsToFormattedString(float totalSeconds) {
        TimeSpan t = TimeSpan.FromSeconds(totalSeconds);
        // TotalHours keeps counting past a day, so 90061 seconds gives "25:01:01"; fractions of a
        // second are dropped.
        return string.Format("{0:d2}:{1:d2}:{2:d2}", (int)t.TotalHours, t.Minutes, t.Seconds);
    }

    public static string ConvertSecondsToFormattedString(double totalSeconds) {
        TimeSpan t = TimeSpan.FromSeconds(totalSeconds);
        return string.Format("{0:d2}:{1:d2}:{2:d2}", (int)t.TotalHours, t.Minutes, t.Seconds);
    }

    // ------------------------------------------ File Name Utils -----------------------------------------------

    public static string GetTimestamp() {
        // Local time down to ten-thousandths of a second, digits only, so string order matches
        // time order.
        return DateTime.Now.ToString("yyyyMMddHHmmssffff");
    }

    // ------------------------------------------ Common Checks -----------------------------------------------

    public static bool IsTestNickname(string nickname) {
        if (string.IsNullOrEmpty(nickname))
            return false;

        // Only the candidate is upper-cased, so a list entry matches only if it is stored in upper
        // case.
        foreach (String nick in GlobalConstants.TEST_NICK_LIST) {
            if (nick.Equals(nickname.ToUpper()))
                return true;
        }

        return false;
    }
}
