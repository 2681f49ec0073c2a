/*
 * Base class for item detail panels. Initialize loads an inventory item from the shop by id, shows
 * its full description and its stamps, then lets the subclass lay out its own buttons.
 */
using UnityEngine;
using TMPro;

public abstract class ItemInfoPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI itemDescriptionText;
    [SerializeField] private StampsContainer stampsContainer;

    /// <summary>
    /// Set by Initialize before ShowButtons runs, so subclasses can read it in ShowButtons and
    /// IsItemChoosable.
    /// </summary>
    protected InventoryItem currentItem;

    public abstract void ShowButtons();
    public abstract bool IsItemChoosable(string inventoryItemID = "");

    public void Initialize(string inventoryItemID)
    {
        currentItem = GameManager.Instance.Game.Shop.GetInventoryItem(inventoryItemID);

        itemDescriptionText.text = currentItem.GetDescription(ItemDescriptionType.FULL);
        // Stamps are shown with their buttons non-interactive, so tapping them in this panel opens
        // no info window.
        stampsContainer.ActivateStamps(currentItem, aresButtonsInteractable: false);
        ShowButtons();
    }
}
