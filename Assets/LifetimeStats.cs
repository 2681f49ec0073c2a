/*
 * Keeps player totals that span games, in one Unity-serializable object written out by ToJson. It
 * holds per-stat counters in a dictionary, game start, loss and win counts, unlocked base items
 * and achievements, and three trophy halls. The purchased and sold halls are capped rankings that
 * keep the top entries by Paid and Earned. The personal collection is a capped list ordered by
 * estimated price. Each hall stores clones, so later changes to the caller's InventoryItem do not
 * reach the hall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class LifetimeStats
{
	[SerializeField]
	private LifetimeStatSerializableDictionary stats = new LifetimeStatSerializableDictionary();
	[SerializeField]
	private int numberOfGamesStarted = 0;
	public int NumberOfGamesStarted { get { return numberOfGamesStarted; } }
	[SerializeField]
	private int numberOfGamesLost = 0;
	public int NumberOfGamesLost { get { return numberOfGamesLost; } }
	[SerializeField]
	private int numberOfGamesWon = 0;
	public int NumberOfGamesWon { get { return numberOfGamesWon; } }
	[SerializeField]
	private List<int> unlockedBaseItemList = new List<int>();
	[SerializeField]
	private List<InventoryItem> trophyHallPurchased = new List<InventoryItem>();
	public List<InventoryItem> TrophyHallPurchased => trophyHallPurchased;
	[SerializeField]
	private List<InventoryItem> trophyHallSold = new List<InventoryItem>();
	public List<InventoryItem> TrophyHallSold => trophyHallSold;
	[SerializeField]
	private List<InventoryItem> trophyHallPersonalCollection = new List<InventoryItem>();
	public List<InventoryItem> TrophyHallPersonalCollection => trophyHallPersonalCollection;
	[SerializeField]
	private List<AchievementType> unlockedAchievementList = new List<AchievementType>();
	[SerializeField]
	private float totalTimePlayed = 0;
	public float TotalTimePlayed { get => totalTimePlayed; set{ totalTimePlayed = value; } }

	/// <summary>
	/// A missing stat is inserted with 0 before being returned, so reading a stat also adds its
	/// key.
	/// </summary>
	public long GetStats(GameStatType statType)
	{
		if (!stats.ContainsKey(statType))
		{
			stats[statType] = 0;
		}
		return stats[statType];
	}

	public void Increase(GameStatType gameStatType, long value)
	{
		long now = GetStats(gameStatType);
		stats[gameStatType] = now + value;
	}

	/// <summary>
	/// Keeps a high-water mark: for example, current 500 and newValue 300 leaves 500, while
	/// newValue 700 stores 700.
	/// </summary>
	public void CheckAndIncrementMaximumValue(GameStatType gameStatType, long newValue)
	{
		long currentValue = GetStats(gameStatType);
		if (newValue > currentValue)
		{
			stats[gameStatType] = newValue;
		}
	}

	public void GameStarted()
	{
		numberOfGamesStarted++;
	}

	public void GameLost()
	{
		numberOfGamesLost++;
	}

	public void GameWon()
	{
		numberOfGamesWon++;
	}

	/// <summary>
	/// Besides ranking, records the base item as unlocked, adding each Id at most once.
	/// </summary>
	public void ItemPurchased(InventoryItem inventoryItem)
	{
		if (!unlockedBaseItemList.Contains(inventoryItem.Item.BaseItem.Id))
		{
			unlockedBaseItemList.Add(inventoryItem.Item.BaseItem.Id);
		}

		bool enlistNeeded = false;
		bool removeLast = false;

		// While the hall has free slots, every purchase is added, whatever it paid.
		if (trophyHallPurchased.Count < GlobalConstants.TROPHY_HALL_SLOTS)
		{
			enlistNeeded = true;
		}
		else
		{
			// The list is kept sorted by Paid in descending order, so this check succeeds exactly
			// when the last, cheapest entry paid less than the new item; an equal amount does not
			// enter.
			for (int i = trophyHallPurchased.Count -1; i >= 0; i--)
			{
				if (trophyHallPurchased.ElementAt(i).Paid < inventoryItem.Paid)
				{
					removeLast = true;
					enlistNeeded = true;
					break;
				}
			}
		}

		if (enlistNeeded)
		{
			if (removeLast)
			{
				// Example: a full hall [500, 300, 200] and a new item that paid 250 removes 200,
				// adds 250 and re-sorts to [500, 300, 250].
				trophyHallPurchased.RemoveAt(trophyHallPurchased.Count - 1);
			}

			InventoryItem cloneInventoryItem = Utils.Clone(inventoryItem);
			trophyHallPurchased.Add(cloneInventoryItem);
			trophyHallPurchased.Sort((x, y) => y.Paid.CompareTo(x.Paid));
		}
	}

	/// <summary>
	/// Same ranking as ItemSold's purchase counterpart, but by Earned, and the stored clone is
	/// expert-estimated first.
	/// </summary>
	public void ItemSold(InventoryItem inventoryItem)
	{
		bool enlistNeeded = false;
		bool removeLast = false;

		if (trophyHallSold.Count < GlobalConstants.TROPHY_HALL_SLOTS)
		{
			enlistNeeded = true;
		}
		else
		{
			for (int i = trophyHallSold.Count -1; i >= 0; i--)
			{
				if (trophyHallSold.ElementAt(i).Earned < inventoryItem.Earned)
				{
					removeLast = true;
					enlistNeeded = true;
					break;
				}
			}
		}

		if (enlistNeeded)
		{
			if (removeLast)
			{
				trophyHallSold.RemoveAt(trophyHallSold.Count - 1);
			}

			InventoryItem cloneInventoryItem = Utils.Clone(inventoryItem);
			// Only the clone is estimated; the caller's item keeps its own EstimatedByExpert
			// state.
			if (!cloneInventoryItem.EstimatedByExpert)
			{
				cloneInventoryItem.ExpertEstimate();
			}
			trophyHallSold.Add(cloneInventoryItem);
			trophyHallSold.Sort((x, y) => y.Earned.CompareTo(x.Earned));
		}
	}

	public bool IsBaseItemUnlocked(int baseItemId)
	{
		return unlockedBaseItemList.Exists(x => x == baseItemId);
	}

	/// <summary>
	/// Fails with false when the collection is full; otherwise stores an estimated clone and
	/// re-sorts by EstimatedPrice, highest first.
	/// </summary>
	public bool AddTrophyHallPersonalCollectionInventoryItem(InventoryItem inventoryItem)
	{
		if (trophyHallPersonalCollection.Count >= GlobalConstants.TROPHY_HALL_PERSONAL_COLLECTION_SLOTS)
		{
			Debug.LogError("Trying to add an InventoryItem in Trophy Hall Personal Collection but it's already full!");
			return false;
		}
		InventoryItem cloneInventoryItem = Utils.Clone(inventoryItem);
		if (!cloneInventoryItem.EstimatedByExpert)
		{
			cloneInventoryItem.ExpertEstimate();
		}
		trophyHallPersonalCollection.Add(cloneInventoryItem);
		trophyHallPersonalCollection.Sort((x, y) => y.EstimatedPrice.CompareTo(x.EstimatedPrice));

		return true;
	}

	public bool RemoveTrophyHallPersonalCollectionInventoryItem(string inventoryItemId)
	{
		if (trophyHallPersonalCollection.Count == 0)
		{
			Debug.LogError("Trying to remove an InventoryItem in Trophy Hall Personal Collection but it's empty!");
			return false;
		}
		// RemoveAll deletes every entry with a matching Id, so duplicates are removed together.
		int removed = trophyHallPersonalCollection.RemoveAll(x => x.Id == inventoryItemId);
		if (removed == 0)
		{
			Debug.LogError("Trying to remove an InventoryItem in Trophy Hall Personal Collection with id " + inventoryItemId + " but was not found!");
			return false;
		}

		return true;
	}
	public bool IsAchievementUnlocked(AchievementType achievementType)
	{
		return unlockedAchievementList.Contains(achievementType);
	}
	public void AddUnlockedAchievement(AchievementType achievementType)
	{
		unlockedAchievementList.Add(achievementType);
	}
	public void ClearUnlockedAchievementList()
	{
		unlockedAchievementList.Clear();
	}

	public void IncrementTotalTimePlayed(float amountPlayed)
	{
		totalTimePlayed += amountPlayed;
	}

	public override string ToString()
	{
        string display = "";
        // Each key comes from stats.Keys, so GetStats here never inserts a new entry.
        foreach (GameStatType statType in stats.Keys)
        {
            display += statType.ToString() + " - " + GetStats(statType).ToString() + "\n";
        }
		return "[LifetimeStats: \n" + display + "]";
	}

	/// <summary>
	/// Returns null if serialization throws, after logging the exception.
	/// </summary>
	public string ToJson()
	{
		try
		{
			return JsonUtility.ToJson(this);
		}
		catch (Exception exception)
		{
			Debug.LogException(exception);
		}
		return null;
	}
}

[Serializable]
public class LifetimeStatSerializableDictionary : SerializableDictionary<GameStatType, long> { }
