/*
 * Records which asset ids the player owns and which one is equipped for each of four slots:
 * background, house, garden and vehicle. Each slot has a chosen-id field and an owned-id list, all
 * serialized by Unity. The constructor gives every slot one starting id, both owned and equipped.
 * Every per-slot method picks its field with a switch on MyHomeAssetSlot and throws
 * NotSupportedException for any other value. Removal goes through CanBeSoldAssetId, and
 * GetTotalAssetValue prices the owned ids through DataService lookups.
 */
using SQLite;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MyHome {
	/// <summary>
	/// The equipped id per slot. SetChosenAssetId stores any id without consulting the owned lists,
	/// so keeping it among the owned ids is left to callers.
	/// </summary>
	[SerializeField]
	private int chosenBackgroundId;
	[SerializeField]
	private int chosenHouseId;
	[SerializeField]
	private int chosenGardenId;
	[SerializeField]
	private int chosenVehicleId;

	/// <summary>
	/// These lists are initialised inline so the constructor can Add to them straight away.
	/// AddNewOwnedAssetId rejects an id already present, so ids added through it stay distinct
	/// within a slot.
	/// </summary>
	[SerializeField]
	private List<int> ownedBackgroundIds = new List<int>();
	[SerializeField]
	private List<int> ownedHouseIds = new List<int>();
	[SerializeField]
	private List<int> ownedGardenIds = new List<int>();
	[SerializeField]
	private List<int> ownedVehicleIds = new List<int>();

	// Constructor

	public MyHome(int startingMyHomeAssetId) {
		// add starting MyHomeAssets
		ownedBackgroundIds.Add(startingMyHomeAssetId);
		ownedHouseIds.Add(startingMyHomeAssetId);
		ownedGardenIds.Add(startingMyHomeAssetId);
		ownedVehicleIds.Add(startingMyHomeAssetId);
		// equip starting MyHomeAssets
		SetChosenAssetId(MyHomeAssetSlot.BACKGROUND, startingMyHomeAssetId);
		SetChosenAssetId(MyHomeAssetSlot.HOUSE, startingMyHomeAssetId);
		SetChosenAssetId(MyHomeAssetSlot.GARDEN, startingMyHomeAssetId);
		SetChosenAssetId(MyHomeAssetSlot.VEHICLE, startingMyHomeAssetId);
	}

	// Methods

	public bool IsEmpty() {
		// Returns true if any one of the four lists is null or has no entries. A MyHome built by
		// the constructor starts with one id per list, so it is not empty.
		return ownedBackgroundIds == null || ownedBackgroundIds.Count == 0 ||
				ownedHouseIds == null || ownedHouseIds.Count == 0 ||
				ownedGardenIds == null || ownedGardenIds.Count == 0 ||
				ownedVehicleIds == null || ownedVehicleIds.Count == 0;
	}

	public int GetChosenAssetId(MyHomeAssetSlot slot) {
		switch (slot) {
			case MyHomeAssetSlot.BACKGROUND:
				return chosenBackgroundId;
			case MyHomeAssetSlot.HOUSE:
				return chosenHouseId;
			case MyHomeAssetSlot.GARDEN:
				return chosenGardenId;
			case MyHomeAssetSlot.VEHICLE:
				return chosenVehicleId;
			default:
				// The throw here also stops IsChosenAssetId and CanBeSoldAssetId for an unknown
				// slot.
				throw new System.NotSupportedException("GetChosenAssetId: Unknow MyHomeAssetSlot " + slot.ToString());
		}
	}

	public bool IsChosenAssetId(MyHomeAssetSlot slot, int id) {
		return GetChosenAssetId(slot) == id;
	}
	
	public void SetChosenAssetId(MyHomeAssetSlot slot, int newId) {
		switch (slot) {
			case MyHomeAssetSlot.BACKGROUND:
				chosenBackgroundId = newId;
				break;
			case MyHomeAssetSlot.HOUSE:
				chosenHouseId = newId;
				break;
			case MyHomeAssetSlot.GARDEN:
				chosenGardenId = newId;
				break;
			case MyHomeAssetSlot.VEHICLE:
				chosenVehicleId = newId;
				break;
			default:
				throw new System.NotSupportedException("SetChosenAssetId: Unknow MyHomeAssetSlot " + slot.ToString());
		}
	}

	public void AddNewOwnedAssetId(MyHomeAssetSlot slot, int newId) {
		// A duplicate id is logged and ignored rather than thrown. For an unknown slot,
		// IsOwnedAssetId throws before the switch below is reached.
		if (IsOwnedAssetId(slot, newId)) {
			Debug.LogError("AddNewOwnedAssetId: Asset is already owned, can't be added!");
			return;
		}

		switch (slot) {
			case MyHomeAssetSlot.BACKGROUND:
				ownedBackgroundIds.Add(newId);
				break;
			case MyHomeAssetSlot.HOUSE:
				ownedHouseIds.Add(newId);
				break;
			case MyHomeAssetSlot.GARDEN:
				ownedGardenIds.Add(newId);
				break;
			case MyHomeAssetSlot.VEHICLE:
				ownedVehicleIds.Add(newId);
				break;
			default:
				throw new System.NotSupportedException("AddNewOwnedAssetId: Unknow MyHomeAssetSlot " + slot.ToString());
		}
	}

	public bool IsOwnedAssetId(MyHomeAssetSlot slot, int id) {
		switch (slot) {
			case MyHomeAssetSlot.BACKGROUND:
				return ownedBackgroundIds.Contains(id);
			case MyHomeAssetSlot.HOUSE:
				return ownedHouseIds.Contains(id);
			case MyHomeAssetSlot.GARDEN:
				return ownedGardenIds.Contains(id);
			case MyHomeAssetSlot.VEHICLE:
				return ownedVehicleIds.Contains(id);
			default:
				throw new System.NotSupportedException("IsOwnedAssetId: Unknow MyHomeAssetSlot " + slot.ToString());
		}
	}

	/// <summary>
	/// The three refusals are checked in order. For example, id 0 that is owned but not equipped
	/// still returns false, because it equals STARTING_MYHOME_ASSET_ID.
	/// </summary>
	public bool CanBeSoldAssetId(MyHomeAssetSlot slot, int id) {
		// owned asset can be sold
		if (!IsOwnedAssetId(slot, id)) {
			return false;
		}
		// equipped asset can't be sold
		if (IsChosenAssetId(slot, id)) {
			return false;
		}
		// starting MyHomeAsset can't be sold
		if (id == MyHomeAssetSlotMethods.STARTING_MYHOME_ASSET_ID) {
			return false;
		}
		
		return true;
	}
	
	public void RemoveOwnedAssetId(MyHomeAssetSlot slot, int id) {
		// Unowned, equipped and starting ids are logged and left in place. List.Remove drops only
		// the first matching entry.
		if (!CanBeSoldAssetId(slot, id)) {
			Debug.LogError("RemoveOwnedAssetId: Asset can't be removed.");
			return;
		}

		switch (slot) {
			case MyHomeAssetSlot.BACKGROUND:
				ownedBackgroundIds.Remove(id);
				break;
			case MyHomeAssetSlot.HOUSE:
				ownedHouseIds.Remove(id);
				break;
			case MyHomeAssetSlot.GARDEN:
				ownedGardenIds.Remove(id);
				break;
			case MyHomeAssetSlot.VEHICLE:
				ownedVehicleIds.Remove(id);
				break;
			default:
				throw new System.NotSupportedException("RemoveAssetId: Unknow MyHomeAssetSlot " + slot.ToString());
		}
	}

	/// <summary>
	/// Sums the full Price of every owned id across all four slots into a long, not the halved
	/// SellPrice. For example, owned backgrounds 0 and 3 priced 100 and 500 add 600.
	/// </summary>
	public long GetTotalAssetValue(DataService dataService) {
		long totalValue = 0;
		foreach (int id in ownedBackgroundIds) {
			totalValue += dataService.GetMyHomeBackground(id).Price;
		}
		foreach (int id in ownedHouseIds) {
			totalValue += dataService.GetMyHomeHouse(id).Price;
		}
		foreach (int id in ownedGardenIds) {
			totalValue += dataService.GetMyHomeGarden(id).Price;
		}
		foreach (int id in ownedVehicleIds) {
			totalValue += dataService.GetMyHomeVehicle(id).Price;
		}
		return totalValue;
	}
	
	public override string ToString() {
		// The owned lists are formatted by Utils.ListToString, and the chosen ids are printed as
		// plain ints.
		return string.Format(
			"[MyHome: OwnedBackgroundIds={0}, ChosenBackgroundId={1}, OwnedHouseIds={2}, ChosenHouseId={3}, OwnedGardenIds={4}, ChosenGardenId={5}, OwnedVehicleIds={6}, ChosenVehicleId={7}]",
			Utils.ListToString(ownedBackgroundIds), chosenBackgroundId,
			Utils.ListToString(ownedHouseIds), chosenHouseId,
			Utils.ListToString(ownedGardenIds), chosenGardenId,
			Utils.ListToString(ownedVehicleIds), chosenVehicleId
		);
	}

}
