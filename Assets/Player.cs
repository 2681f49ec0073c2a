/*
 * Holds the player's nickname, four skills, reputation and avatar id, all serialized by Unity.
 * Skills are read and raised by PlayerSkill through switches. A skill can be raised only while it
 * is below SKILL_MAXIMUM_POINTS, and the cost of the next point comes from
 * PlayerSkillMethods.GetIncrementPrice. Reputation changes are clamped to the
 * ReputationLevelMethods range and announced through OnChangeReputation.
 */
using System;
using UnityEngine;

/// <summary>
/// Represents the main player.
/// </summary>
[System.Serializable]
public class Player {
	[SerializeField]
	private string nickname;
	[SerializeField]
	private int charisma;
	[SerializeField]
	private int competence;
	[SerializeField]
	private int insight;
	[SerializeField]
	private int luck;
	[SerializeField]
	private int reputation;
	[SerializeField]
	private int avatarId;

	/**
	 * EVENTS
	 */
	public event ChangeReputationCallback OnChangeReputation;
	public delegate void ChangeReputationCallback(int difference);

	/**
	 * CONSTRUCTOR
	 */
	public Player(string nickname, int charisma, int competence, int insight, int luck, int reputation, int avatarId) {
		this.nickname = nickname;
		this.charisma = charisma;
		this.competence = competence;
		this.insight = insight;
		this.luck = luck;
		this.reputation = reputation;
		this.avatarId = avatarId;
	}

	/**
	 * PROPERTIES
	 */
	public string Nickname { get {return nickname;} }
	public int Reputation { get {return reputation;} }

	public ReputationLevel ReputationLevel {
		get {
			// ReputationLevelMethods throws a UnityException if reputation lies outside 1 to 100,
			// for example after construction with 0.
			return ReputationLevelMethods.GetReputationLevelFromReputationPoints(reputation);
		}
	}
	
	/// <summary>
	/// The sum of all secondary skills
	/// </summary>
	public int PlayerFamePoints {
		get {
			return competence + charisma + insight + luck;
		}
	}

	public int AvatarId { get { return avatarId; } }

	/**
	 * METHODS
	 */

	public int GetSkillValue(PlayerSkill playerSkill) {
		switch (playerSkill) {
			case PlayerSkill.COMPETENCE:
				return competence;
			case PlayerSkill.CHARISMA:
				return charisma;
			case PlayerSkill.INSIGHT:
				return insight;
			case PlayerSkill.LUCK:
				return luck;
			default:
				UnityEngine.Debug.LogError("Unknown value for unknown PlayerSkill " + playerSkill.ToString());
				// After logging, -1 is returned as a sentinel value instead of throwing.
				return -1;
		}
	}
	
	public bool IsSkillIncrementable(PlayerSkill playerSkill) {
		// With a maximum of 9, a skill at 8 can still be raised to 9, and a skill at 9 cannot.
		if (GetSkillValue(playerSkill) < PlayerSkillMethods.SKILL_MAXIMUM_POINTS) {
			return true;
		} else {
			return false;
		}
	}

	public void IncrementSkillByOne(PlayerSkill playerSkill) {
		if (!IsSkillIncrementable(playerSkill)) {
			// The check runs before the switch, so a skill already at maximum is never changed.
			throw new UnityException("Can not increment playerSkill " + playerSkill.ToString());
		}
		switch (playerSkill) {
			case PlayerSkill.COMPETENCE:
				competence++;
				break;
			case PlayerSkill.CHARISMA:
				charisma++;
				break;
			case PlayerSkill.INSIGHT:
				insight++;
				break;
			case PlayerSkill.LUCK:
				luck++;
				break;
			default:
				UnityEngine.Debug.LogError("Unknown PlayerSkill to increment: " + playerSkill.ToString());
				break;
		}
	}
	
	public int GetSkillIncrementPrice(PlayerSkill playerSkill) {
		if (!IsSkillIncrementable(playerSkill)) {
			return -1;
		}
		// Prices the next point from the current value; for example, a skill at 3 costs 128000.
		return PlayerSkillMethods.GetIncrementPrice(GetSkillValue(playerSkill));
	}

	public void ChangeReputation(int value) {
		// Clamps to between 1 and 100. For example, reputation 95 with +10 becomes 100.
		reputation = UnityEngine.Mathf.Clamp(reputation + value, ReputationLevelMethods.MINIMUM_REPUTATION_POINTS, ReputationLevelMethods.MAXIMUM_REPUTATION_POINTS);

		// fire the event if any
		OnChangeReputation?.Invoke(value);
	}

	public override string ToString() {
		return string.Format(
			"[PC: Nick={0}, Competence={1}, Charisma={2}, Insight={3}, Luck={4}, Reputation={5}, PlayerFamePoints={6}]",
			nickname, competence, charisma, insight, luck, reputation, PlayerFamePoints
		);
	}
}
