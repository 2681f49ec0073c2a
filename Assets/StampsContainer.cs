/*
 * Turns on or off a row of item stamps (estimated, fake, pawned, stolen, replica, new) for one
 * inventory item. On Awake it scales the row's spacing to the row's real width.
 */
using UnityEngine;
using UnityEngine.UI;

public class StampsContainer : MonoBehaviour
{
    const float DEFAULT_WIDTH = 444;

    [SerializeField] ItemStamp _estimatedStamp;
    [SerializeField] ItemStamp _fakeStamp;
    [SerializeField] ItemStamp _pawnedStamp;
    [SerializeField] ItemStamp _stolenStamp;
    [SerializeField] ItemStamp _newStamp;
    [SerializeField] ItemStamp _replicaStamp;
    
    RectTransform _rect;
    HorizontalLayoutGroup _layoutGroup;

    private void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _layoutGroup = GetComponent<HorizontalLayoutGroup>();
        
        // Spacing is authored for a 444-wide row; a 222-wide row halves it, e.g. spacing 20
        // becomes 10.
        _layoutGroup.spacing *= _rect.rect.width / DEFAULT_WIDTH;
    }

	public void ActivateStamps(InventoryItem inventoryItem, bool aresButtonsInteractable = true, bool isAPawn = false)
    {
        _estimatedStamp.ActivateStamp(inventoryItem.EstimatedByExpert, aresButtonsInteractable);
        _fakeStamp.ActivateStamp(inventoryItem.IdentifiedAsFake, aresButtonsInteractable);
        // isAPawn lets a caller show the pawned stamp for an item not yet marked as pawned.
        _pawnedStamp.ActivateStamp(isAPawn || inventoryItem.IsPawned, aresButtonsInteractable);
        _stolenStamp.ActivateStamp(inventoryItem.Item.Stolen, aresButtonsInteractable);
        _replicaStamp.ActivateStamp(inventoryItem.Item.Replica, aresButtonsInteractable);
        // The new stamp shows until the item's base item is unlocked in lifetime stats.
        _newStamp.ActivateStamp(!GameManager.Instance.LifetimeStats.IsBaseItemUnlocked(inventoryItem.Item.BaseItem.Id), aresButtonsInteractable);

    }
}
