/*
 * Reports achievements to Steam only while the game services manager exists and is authenticated.
 * The daily pass walks every AchievementType value, tests the ones that can be checked
 * automatically against their thresholds and unlocks the ones that pass. The end-game pass unlocks
 * the achievement for the win condition, then tests the multi-win ones. Each unlock looks first in
 * the local lifetime stats and then on Steam, and both passes finish by storing the stats on
 * Steam.
 */
using UnityEngine;
using Steamworks;
using System;

public static class AchievementService {

	private static bool AreAchievementsToBeUnlocked() {
		return GameServicesManager.Instance != null && GameServicesManager.Instance.Authenticated;
	}

	public static void UpdateDailyAchievements(GameManager gameManager) {
		if (AreAchievementsToBeUnlocked() == false) {
			return;
		}
		foreach (AchievementType achievementType in Enum.GetValues(typeof(AchievementType))) {
			if (achievementType.CanBeCheckedAutomatically()) {
				// Exact-value types unlock only when the current value equals the threshold, so
				// with a threshold of 10, a current value of 11 fails here but would pass the
				// default >= test.
				if (achievementType.NeedsExactValue()) {
					CheckCompletionAchievement(achievementType, gameManager, true);
				} else {
					CheckCompletionAchievement(achievementType, gameManager);
				}
			}
		}
		// Stored once after the loop, so every SetAchievement call from this pass is sent
		// together.
		SteamUserStats.StoreStats();
	}

	public static void UpdateEndGameAchievements(GameManager gameManager) {
		if (AreAchievementsToBeUnlocked() == false) {
			return;
		}
		switch (gameManager.Game.GameEnding) {
			case EndGameType.WIN_CASH:
				UnlockCompletionAchievement(AchievementType.WIN_CASH, gameManager);
				break;
			case EndGameType.WIN_DAYS:
				UnlockCompletionAchievement(AchievementType.WIN_DAYS, gameManager);
				break;
			default:
				// Any other ending throws before the multi-win checks and StoreStats run.
				throw new UnityException("No end game achievement for winCondition: " + gameManager.Game.GameEnding.ToString());
		}
		CheckCompletionAchievement(AchievementType.WIN_GAME_3, gameManager);
		CheckCompletionAchievement(AchievementType.WIN_GAME_5, gameManager);
		SteamUserStats.StoreStats();
	}

	private static void CheckCompletionAchievement(AchievementType achievementType, GameManager gameManager, bool exactValue = false) {
		bool unlocked = false;
		if (exactValue) {
			if (achievementType.GetCurrentValueForCompletionAchievement(gameManager) == achievementType.GetThresholdValueForCompletionAchievement()) {
				unlocked = true;
			}
		} else {
			if (achievementType.GetCurrentValueForCompletionAchievement(gameManager) >= achievementType.GetThresholdValueForCompletionAchievement()) {
				unlocked = true;
			}
		}
		if (unlocked) {
			UnlockCompletionAchievement(achievementType, gameManager);
		}
	}

	private static void UnlockCompletionAchievement(AchievementType achievementType, GameManager gameManager) {
		// A local record skips the Steam query entirely.
		if (gameManager.LifetimeStats.IsAchievementUnlocked(achievementType)) {
			return;
		}
		bool unlockedOnSteam;
		// The enum member's name is used as the Steam achievement API name, so the two must match
		// exactly.
		SteamUserStats.GetAchievement(achievementType.ToString(), out unlockedOnSteam);
		if (unlockedOnSteam) {
			gameManager.LifetimeStats.AddUnlockedAchievement(achievementType);
		} else {
			SteamUserStats.SetAchievement(achievementType.ToString());
			Debug.Log("Unlocked " + achievementType.ToString());
		}
	}
}
