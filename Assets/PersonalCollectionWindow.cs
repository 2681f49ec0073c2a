/*
 * Lists the trophy-hall personal collection in fixed slots and shows the summed estimated value.
 * The list is rebuilt whenever TrophyHallItemDetailsWindow reports a deleted item.
 */
using System.Collections.Generic;
using Localization;
using TMPro;
using UnityEngine;

public class PersonalCollectionWindow : MonoBehaviour
{
	[SerializeField]
	private TMP_Text _totalValueTMP;

	[SerializeField]
	private List<ItemAssetTrophyHall> _itemsAssets;

	private void Awake()
	{
		// The handler is added in Awake and removed in OnDestroy, so the list refreshes even while
		// the window is inactive.
		TrophyHallItemDetailsWindow.PersonalCollectionItemDeleted += OnPersonalCollectionItemDeleted;
	}

	private void Start()
	{
		PopulateItems(GameManager.Instance.LifetimeStats.TrophyHallPersonalCollection);
	}

	private void OnDestroy()
	{
		TrophyHallItemDetailsWindow.PersonalCollectionItemDeleted -= OnPersonalCollectionItemDeleted;
	}

	private void PopulateItems(List<InventoryItem> bestItems)
	{
		long totalValue = 0L;
		for (int i = 0; i < bestItems.Count; i++)
		{
			_itemsAssets[i].Initialize(bestItems[i]);
			totalValue += bestItems[i].EstimatedPrice;
			_itemsAssets[i].gameObject.SetActive(value: true);
		}
		// Slots past the end of the collection are hidden. For example, 3 items in 5 slots leave
		// slots 3 and 4 turned off.
		for (int j = bestItems.Count; j < _itemsAssets.Count; j++)
		{
			_itemsAssets[j].gameObject.SetActive(value: false);
		}
		_totalValueTMP.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(totalValue);
	}

	private void OnPersonalCollectionItemDeleted()
	{
		PopulateItems(GameManager.Instance.LifetimeStats.TrophyHallPersonalCollection);
	}
}
