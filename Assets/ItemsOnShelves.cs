/*
 * Fills the shelf slots with the most valuable sellable items and blanks any slots left over.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsOnShelves : MonoBehaviour
{
    public void Initialize(List<InventoryItem> sellableItems)
    {
        if (sellableItems == null)
        {
            Debug.LogError("Inizializzazione con lista inventory nulla");
            return;
        }

        ItemAsset[] itemAsset = GetComponentsInChildren<ItemAsset>();
        // Sorts the caller's own list in place, highest EstimatedPrice first. For example, prices
        // 300, 100, 500 become 500, 300, 100, so the first three ItemAssets show them in that
        // order and any further ones are made invisible.
        sellableItems.Sort((a, b) => b.EstimatedPrice.CompareTo(a.EstimatedPrice));
        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (sellableItems.Count > i)
            {
                itemAsset[i].Initialize(sellableItems[i].Item);
            }
            else
            {
                // leave empty
                itemAsset[i].Invisibilize();
            }
        }

    }

}
