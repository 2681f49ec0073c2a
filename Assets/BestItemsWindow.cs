/*
 * Fills trophy-hall slots with the lifetime best sold or best purchased items, chosen by the
 * serialized tab. The summed earnings are shown only on the sold tab.
 */
using System.Collections.Generic;
using Localization;
using TMPro;
using UnityEngine;

public class BestItemsWindow : MonoBehaviour
{
	[SerializeField]
	private TrophyHallBestItemsTab _bestItemsTab;

	[SerializeField]
	private TMP_Text _totalValueTMP;

	[SerializeField]
	private List<ItemAssetTrophyHall> _items;

	private void Start()
	{
		switch (_bestItemsTab)
		{
		case TrophyHallBestItemsTab.BEST_SOLD:
			PopulateItems(GameManager.Instance.LifetimeStats.TrophyHallSold);
			break;
		case TrophyHallBestItemsTab.BEST_PURCHASED:
			PopulateItems(GameManager.Instance.LifetimeStats.TrophyHallPurchased);
			break;
		default:
			throw new System.Exception("Unknown type of Trophy Hall Tab");
		}
		// The total's parent object is hidden on the purchased tab, where the total stays 0.
		_totalValueTMP.transform.parent.gameObject.SetActive(_bestItemsTab != TrophyHallBestItemsTab.BEST_PURCHASED);
	}

	private void PopulateItems(List<InventoryItem> bestItems)
	{
		long totalValue = 0L;
		// The loop follows the item list, so _items needs at least as many slots as bestItems has
		// entries; slots past the list's end are not touched.
		for (int i = 0; i < bestItems.Count; i++)
		{
			_items[i].Initialize(bestItems[i]);
			switch (_bestItemsTab)
			{
			case TrophyHallBestItemsTab.BEST_SOLD:
				// Only Earned is summed. For example, items that earned 100 and 250 show a total
				// of 350.
				totalValue += bestItems[i].Earned;
				break;
			default:
				throw new System.Exception("Unknown type of Trophy Hall Tab");
			case TrophyHallBestItemsTab.BEST_PURCHASED:
				break;
			}
		}
		_totalValueTMP.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(totalValue);
	}
}
