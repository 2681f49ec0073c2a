/*
 * Defines the reputation range of 1 to 100, the minimum points for each of five levels, and fixed
 * reputation changes for outcomes involving fakes. It maps points to levels and provides parse and
 * localized-name helpers. GetReputationLevelFromReputationPoints throws for points outside the
 * range, which Player.ChangeReputation prevents by clamping.
 */
using UnityEngine;
using System;

using Localization;

public static class ReputationLevelMethods {
	public const int MAXIMUM_REPUTATION_POINTS = 100;
	public const int MINIMUM_REPUTATION_POINTS = 1;
	/// <summary>
	/// These minimums give the bands 1–10, 11–40, 41–60, 61–90 and 91–100.
	/// </summary>
	private const int MINIMUM_RESPECTABLE_POINTS = 91;
	private const int MINIMUM_HONEST_POINTS = 61;
	private const int MINIMUM_NEUTRAL_POINTS = 41;
	private const int MINIMUM_DISHONEST_POINTS = 11;
	private const int MINIMUM_CRIMINAL_POINTS = 1;
	
	public const int REP_CHANGE_BUY_FAKE_RECOGNIZED = -10;
	public const int REP_CHANGE_BUY_FAKE_CALL_POLICE = 10;
	public const int REP_CHANGE_SELL_FAKE_NOT_RECOGNIZED = -2;
	public const int REP_CHANGE_SELL_FAKE_NOT_RECOGNIZED_BY_CUSTOMER = -5;
	public const int REP_CHANGE_SELL_FAKE_RECOGNIZED_BY_CUSTOMER = -10;

	/// <summary>
	/// Null, empty or unknown strings are logged and fall back to CRIMINAL.
	/// </summary>
	public static ReputationLevel ParseReputationLevel(string reputationLevelString) {
		try {
			if (!string.IsNullOrEmpty(reputationLevelString)) {
				return (ReputationLevel)Enum.Parse(typeof(ReputationLevel), reputationLevelString.ToUpper());
			}
		} catch (Exception e) {
			Debug.LogError("Cannot parse ReputationLevel " + e.Message);
		}
		Debug.LogError("Cannot parse ReputationLevel " + reputationLevelString);
		return ReputationLevel.CRIMINAL;
	}

	public static string GetEnumName() {
		return TextService.Capitalize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("reputationLevel"));
	}

	public static string GetEnumHelpText() {
		return MonoSingleton<LocalizationManager>.Instance.GetTextByKey("reputationLevelHelp");
	}

	/// <summary>
	/// Gets the localized name of a ReputationLevel.
	/// </summary>
	public static string GetName(this ReputationLevel reputationLevel) {
		return MonoSingleton<LocalizationManager>.Instance.GetTextByKey(
			"reputationLevel" + TextService.Capitalize(reputationLevel.ToString().ToLower())
		);
	}

	public static ReputationLevel GetReputationLevelFromReputationPoints(int reputationPoints) {
		if (reputationPoints < MINIMUM_REPUTATION_POINTS || reputationPoints > MAXIMUM_REPUTATION_POINTS) {
			throw new UnityException("Reputation " + reputationPoints.ToString() + " is out of bounds!");
		}

		// from highest to lowest level
		for (int i = 4; i >= 0; i--) {
			if (reputationPoints >= GetMinimumReputationPointsForLevel((ReputationLevel)i)) {
				return (ReputationLevel)i;
			}
		}

		// This fallback runs only when the loop finds no level whose minimum the points reach.
		Debug.LogError("Unknown ReputationLevel for reputation: " + reputationPoints.ToString());
		return ReputationLevel.CRIMINAL;
	}

	public static int GetMinimumReputationPointsForLevel(this ReputationLevel reputationLevel) {
		switch (reputationLevel) {
			case ReputationLevel.CRIMINAL:
				return MINIMUM_CRIMINAL_POINTS;
			case ReputationLevel.DISHONEST:
				return MINIMUM_DISHONEST_POINTS;
			case ReputationLevel.NEUTRAL:
				return MINIMUM_NEUTRAL_POINTS;
			case ReputationLevel.HONEST:
				return MINIMUM_HONEST_POINTS;
			case ReputationLevel.RESPECTABLE:
				return MINIMUM_RESPECTABLE_POINTS;
		}
		Debug.LogError("GetMinimumReputationPointsForLevel for unknown ReputationLevel: " + reputationLevel.ToString());
		// An unknown level is logged and returns -1.
		return -1;
	}
	
	/// <summary>
	/// Uses exact equality; clamping in Player lets reputation sit exactly on either bound.
	/// </summary>
	public static bool AreReputationPointsAtMin(int reputationPoints) {
		return reputationPoints == MINIMUM_REPUTATION_POINTS;
	}
	
	public static bool AreReputationPointsAtMax(int reputationPoints) {
		return reputationPoints == MAXIMUM_REPUTATION_POINTS;
	}
}
