/*
 * Static helpers for PlayerSkill: parsing, localized names and descriptions, and tuning formulas
 * that turn skill points into probabilities, modifiers and upgrade prices. Most of the charisma
 * and luck formulas are piecewise linear, with a full rate up to 6 points and a lower rate for
 * each point beyond that. GetIncrementPrice gives the cost of raising a skill from its current
 * value, and Player uses it after checking that the skill can still be raised.
 */
using UnityEngine;
using System;

using Localization;

public static class PlayerSkillMethods {
	public const int SKILL_MINIMUM_POINTS = 0;
	public const int SKILL_MAXIMUM_POINTS = 9;
	public const int SKILL_MAXIMUM_VALUE = 12;

	private const float RECOGNIZE_FAKE_BASE_PROBABILITY = 0.08f;
	private const float RECOGNIZE_FAKE_INSIGHT_MODIFIER = 0.07f;
	private const float CUSTOMER_BONUS_LUCK_MODIFIER = 0.05f;
	private const float POSITIVE_EVENT_BASE_PROBABILITY = 0.3f;
	private const int POSITIVE_EVENT_LUCK_THRESHOLD = 6;
	private const float POSITIVE_EVENT_LUCK_MODIFIER = 0.06f;
	private const float POSITIVE_EVENT_LUCK_MODIFIER_LOW = 0.03f;
	private const int DISCOUNT_CHARISMA_THRESHOLD = 6;
	private const float DISCOUNT_CHARISMA_MODIFIER = 0.04f;
	private const float DISCOUNT_CHARISMA_MODIFIER_LOW = 0.02f;
	private const int LAST_CALL_CHARISMA_THRESHOLD = 6;
	private const float LAST_CALL_CHARISMA_MODIFIER = 0.02f;
	private const float LAST_CALL_CHARISMA_MODIFIER_LOW = 0.01f;
	private const float IDENTIFY_FAKE_CHARISMA_COUNTER_MODIFIER = 0.05f;
	private const int COUNTER_OFFER_CHARISMA_THRESHOLD = 6;
	private const float COUNTER_OFFER_CHARISMA_MODIFIER = 0.03f;
	private const float COUNTER_OFFER_CHARISMA_MODIFIER_LOW = 0.015f;
	public const float ESTIMATE_PRICE_MIN_DEVIATION_BASE = 0.62f;
	public const float ESTIMATE_PRICE_MIN_DEVIATION_COMPETENCE_MODIFIER = 0.03f;
	public const float ESTIMATE_PRICE_MAX_DEVIATION_BASE = 1.38f;
	public const float ESTIMATE_PRICE_MAX_DEVIATION_COMPETENCE_MODIFIER = -0.03f;
	public const float ESTIMATE_PRICE_CHECK_BASE_PROBABILITY = 0.85f;
	public const float ESTIMATE_PRICE_CHECK_COMPETENCE_MODIFIER = 0.05f;
	public const float ESTIMATE_PRICE_CHECK_RARITY_MODIFIER = 0.15f;
	public const float ESTIMATE_PRICE_CHECK_AUCTION_MODIFIER = 0.15f;

	// Methods

	public static PlayerSkill ParsePlayerSkill(string playerSkillString) {
		// Input is upper-cased before Enum.Parse. Null, empty or unparsable input is logged and
		// falls back to CHARISMA rather than throwing.
		try {
			if (!string.IsNullOrEmpty(playerSkillString)) {
				return (PlayerSkill)Enum.Parse(typeof(PlayerSkill), playerSkillString.ToUpper());
			}
		} catch (Exception e) {
			Debug.LogError("Cannot parse PlayerSkill " + e.Message);
		}
		Debug.LogError("Cannot parse PlayerSkill " + playerSkillString);
		return PlayerSkill.CHARISMA;
	}

	public static string GetEnumName() {
		return TextService.Capitalize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("playerSkill"));
	}
	
	/// <summary>
	/// The key is "playerSkill" followed by TextService.Capitalize of the lower-cased enum name,
	/// for example "luck" for LUCK.
	/// </summary>
	public static string GetName(this PlayerSkill playerSkill) {
		return MonoSingleton<LocalizationManager>.Instance.GetTextByKey(
			"playerSkill" + TextService.Capitalize(playerSkill.ToString().ToLower())
		);
	}
	
	/// <summary>
	/// Builds its key the same way as GetName, but with the "playerSkillDescription" prefix.
	/// </summary>
	public static string GetDescription(this PlayerSkill playerSkill) {
		return MonoSingleton<LocalizationManager>.Instance.GetTextByKey(
			"playerSkillDescription" + TextService.Capitalize(playerSkill.ToString().ToLower())
		);
	}

	// Player/skills helpers

	public static bool CheckFake(int insight) {
		// Insight 5 gives 0.08 + 0.35 = 0.43 and insight 9 gives 0.71; the result is passed to
		// Utils.ProbabilityCheck.
		return Utils.ProbabilityCheck(RECOGNIZE_FAKE_BASE_PROBABILITY + RECOGNIZE_FAKE_INSIGHT_MODIFIER * insight);
	}

	public static float GetPriceVariationPercentageModifier(this int charisma) {
		// Charisma 6 gives 0.24. Charisma 9 gives 0.24 + 0.02 × 3 = 0.30.
		if (charisma <= DISCOUNT_CHARISMA_THRESHOLD) {
			return DISCOUNT_CHARISMA_MODIFIER * charisma;
		} else {
      return DISCOUNT_CHARISMA_MODIFIER * DISCOUNT_CHARISMA_THRESHOLD + DISCOUNT_CHARISMA_MODIFIER_LOW * (charisma - DISCOUNT_CHARISMA_THRESHOLD);
		}
	}

	public static float GetCounterOfferModifier(this int charisma) {
		// Charisma 6 gives 0.18. Charisma 9 gives 0.18 + 0.015 × 3 = 0.225.
		if (charisma <= COUNTER_OFFER_CHARISMA_THRESHOLD) {
      return COUNTER_OFFER_CHARISMA_MODIFIER * charisma;
		} else {
      return COUNTER_OFFER_CHARISMA_MODIFIER * COUNTER_OFFER_CHARISMA_THRESHOLD + COUNTER_OFFER_CHARISMA_MODIFIER_LOW * (charisma - COUNTER_OFFER_CHARISMA_THRESHOLD);
		}
	}

	public static float GetLastCallProbabilityModifier(this int charisma) {
		// Charisma 6 gives 0.12. Charisma 9 gives 0.12 + 0.01 × 3 = 0.15.
		if (charisma <= LAST_CALL_CHARISMA_THRESHOLD) {
      return LAST_CALL_CHARISMA_MODIFIER * charisma;
		} else {
      return LAST_CALL_CHARISMA_MODIFIER * LAST_CALL_CHARISMA_THRESHOLD + LAST_CALL_CHARISMA_MODIFIER_LOW * (charisma - LAST_CALL_CHARISMA_THRESHOLD);
		}
	}

	public static float GetFakeDiscoveryProbabilityModifier(this int charisma) {
		// This one has no threshold, so charisma 9 gives 0.45.
		return IDENTIFY_FAKE_CHARISMA_COUNTER_MODIFIER * charisma;
	}

	public static float GetCustomerBonusByLuck(int luck) {
		// Also linear: luck 4 gives 0.2.
		return CUSTOMER_BONUS_LUCK_MODIFIER * luck;
	}

	public static float GetPositiveEncounterProbability(int luck) {
		// Luck 6 gives 0.3 + 0.36 = 0.66. Luck 9 gives 0.66 + 0.03 × 3 = 0.75.
		if (luck <= POSITIVE_EVENT_LUCK_THRESHOLD) {
			return POSITIVE_EVENT_BASE_PROBABILITY + POSITIVE_EVENT_LUCK_MODIFIER * luck;
		} else {
			return POSITIVE_EVENT_BASE_PROBABILITY + POSITIVE_EVENT_LUCK_MODIFIER * POSITIVE_EVENT_LUCK_THRESHOLD + POSITIVE_EVENT_LUCK_MODIFIER_LOW * (luck - POSITIVE_EVENT_LUCK_THRESHOLD);
		}
	}
	
	public static int GetIncrementPrice(int currentValue) {
		// Each step costs roughly four times the one before. Values outside 0 to 8, including 9 at
		// the maximum, are logged and return -1.
		switch (currentValue) {
			case 0:
				return 2000;
			case 1:
				return 8000;
			case 2:
				return 32000;
			case 3:
				return 128000;
			case 4:
				return 512000;
			case 5:
				return 2000000;
			case 6:
				return 8000000;
			case 7:
				return 32000000;
			case 8:
				return 130000000;
			default:
				UnityEngine.Debug.LogError("Unknown price for skill, currentValue: " + currentValue.ToString());
				return -1;
		}
	}
}
