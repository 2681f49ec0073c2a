/*
 * Shows the shop inventory as pages of item slots, one slot per child of inventoryItemAssetList,
 * in one of three modes: browsing the inventory, picking an item for an auction, or picking one
 * for an encounter. Each mode has its own info panel, which fills in when a slot is selected and
 * also decides which items can be chosen. ShowItems draws the page holding a given item and
 * selects it. Arrows change page by passing the id of the first item on the next page. Pages are
 * numbered from 1.
 */
using Localization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletItemsSection : MonoBehaviour
{

    [SerializeField] Button backButton;
    [SerializeField] Transform inventoryItemAssetList;
    [SerializeField] Button prevPageButton, nextPageButton;
    [SerializeField] InfoPanelInventory infoPanelInventory;
    [SerializeField] GameObject infoPanelChooseItem;
    [SerializeField] TextMeshProUGUI noItemsTextBlock;

    int currentPage;
    /// <summary>
    /// ShowItems clears this so the automatic selection after a redraw plays no sound;
    /// ItemAssetButton then sets it back.
    /// </summary>
    bool makeSound = true;
    TabletItemSectionMode currentMode;
    List<InventoryItem> itemToChooseFilter;
    public TabletItemSectionMode CurrentMode => currentMode;
    public List<InventoryItem> ItemToChooseFilter => itemToChooseFilter;

    public void InitializeInventory(string inventoryItemID = null)
    {
        currentMode = TabletItemSectionMode.INVENTORY;
        Initialize(inventoryItemID);
    }

    public void InitializeChooseItemForAuction()
    {
        currentMode = TabletItemSectionMode.CHOOSE_ITEM_FOR_ACUTION;
        Initialize(null);
    }

	public void InitializeChooseItemForEncounters(List<InventoryItem> filter)
    {
        currentMode = TabletItemSectionMode.CHOOSE_ITEM_FOR_ENCOUNTER;
        // Only the encounter mode stores a filter; the other Initialize paths don't reset it.
        itemToChooseFilter = filter;
        Initialize(null);
    }

    void Initialize(string inventoryItemID)
    {
        SetInfoPanel(currentMode);
        // The back button shows only while browsing the inventory.
        backButton.gameObject.SetActive(currentMode == TabletItemSectionMode.INVENTORY);
        ShowItems(inventoryItemID);
    }

    void SetInfoPanel(TabletItemSectionMode mode)
    {
        if (!GameManager.Instance.Game.Shop.IsInventoryEmpty)
        {
            infoPanelInventory.gameObject.SetActive(mode == TabletItemSectionMode.INVENTORY);
            infoPanelChooseItem.SetActive(mode == TabletItemSectionMode.CHOOSE_ITEM_FOR_ACUTION || mode == TabletItemSectionMode.CHOOSE_ITEM_FOR_ENCOUNTER);
            noItemsTextBlock.gameObject.SetActive(false);
        }
        else
        {
            infoPanelInventory.gameObject.SetActive(false);
            infoPanelChooseItem.SetActive(false);
            noItemsTextBlock.gameObject.SetActive(true);
        }
    }

    public void ShowItems(string inventoryItemID)
    {
        // With 6 slots per page and the item at inventory index 7: page is ceil(8/6)=2, the first
        // index is 6 and the position is 1.
        currentPage = inventoryItemID == null ? 1 : GetPageByInventoryItemID(inventoryItemID);
        int inventoryIndex = GetIndexOfFirstItemInPage(currentPage);
        int itemPosition = inventoryItemID == null ? 0 : GetItemPositionInPage(inventoryItemID, inventoryIndex);

        var itemAssets = inventoryItemAssetList.GetComponentsInChildren<InventoryItemAsset>();
        foreach (var itemAsset in itemAssets)
        {
            // Slots past the last filled inventory entry are set up empty.
            if (inventoryIndex < GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots)
            {
                itemAsset.Initialize(
                    GameManager.Instance.Game.Shop.Inventory[inventoryIndex],
                    true,
                    !GetInfoPanel().IsItemChoosable(GameManager.Instance.Game.Shop.Inventory[inventoryIndex].Id)
                );
                inventoryIndex++;
            }
            else
            {
                itemAsset.Initialize(null);
            }
        }

        prevPageButton.interactable = currentPage > 1;
        // Next is enabled only if the next page's first index exists: with 12 items and 6 slots,
        // on page 2 that index is 12, which isn't below 12.
        nextPageButton.interactable = GetIndexOfFirstItemInPage(currentPage + 1) < GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots;

        if (!GameManager.Instance.Game.Shop.IsInventoryEmpty)
        {
            makeSound = false;
            // Selects the requested item, or the first slot when no id was given.
            ItemAssetButton(itemPosition);
        }
        else
        {
            DeselectPreviousItem();
            noItemsTextBlock.text = MonoSingleton<LocalizationManager>.Instance.GetTextByKey("nothingToShow").ToUpper();
        }
    }

    public void UpdateItemAssetIcons(string inventoryItemID)
    {
        int inventoryIndex = GetIndexOfFirstItemInPage(currentPage);
        // The item must be on the current page, or the position won't point at a valid child.
        int itemPosition = GetItemPositionInPage(inventoryItemID, inventoryIndex);

        inventoryItemAssetList.GetChild(itemPosition).GetComponent<InventoryItemAsset>().SetIcons(GameManager.Instance.Game.Shop.GetInventoryItem(inventoryItemID));
    }

    int GetPageByInventoryItemID(string inventoryItemID)
    {
        // Adding 1 turns the zero-based index into a count, so the last item of a page stays on
        // it: index 5 with 6 slots gives ceil(6/6)=1.
        return Mathf.CeilToInt((float)(1 + GameManager.Instance.Game.Shop.Inventory.IndexOf(GameManager.Instance.Game.Shop.GetInventoryItem(inventoryItemID))) / inventoryItemAssetList.childCount);
    }

    int GetItemPositionInPage(string inventoryItemID, int firstItemInPageIndex)
    {
        return GameManager.Instance.Game.Shop.Inventory.IndexOf(GameManager.Instance.Game.Shop.GetInventoryItem(inventoryItemID)) - firstItemInPageIndex;
    }

    int GetIndexOfFirstItemInPage(int page)
    {
        return (page - 1) * inventoryItemAssetList.childCount;
    }

    public void ItemAssetButton(int position)
    {
        DeselectPreviousItem();

        // position is a child index in the slot list, not an inventory index.
        InventoryItemAsset newSelectedItemAsset = inventoryItemAssetList.GetChild(position).GetComponent<InventoryItemAsset>();
        newSelectedItemAsset.SetSelection(true);
        GetInfoPanel().Initialize(newSelectedItemAsset.InventoryItemID);

        if (makeSound)
        {
            SoundManager.Instance.PlayTabletButtonSound();
        }
        else
        {
            makeSound = true;
        }
    }

    void DeselectPreviousItem()
    {
        foreach (var itemAsset in inventoryItemAssetList.GetComponentsInChildren<InventoryItemAsset>())
        {
            if (itemAsset.IsSelected)
            {
                itemAsset.SetSelection(false);
            }
        }
    }

    ItemInfoPanel GetInfoPanel()
    {
        switch (currentMode)
        {
            case TabletItemSectionMode.INVENTORY:
                return infoPanelInventory;
            case TabletItemSectionMode.CHOOSE_ITEM_FOR_ACUTION:
                return infoPanelChooseItem.GetComponent<InfoPanelItemForAuction>();
            case TabletItemSectionMode.CHOOSE_ITEM_FOR_ENCOUNTER:
                return infoPanelChooseItem.GetComponent<InfoPanelItemForEncounter>();
            default:
                Debug.LogError("Item Section mode not handled: " + currentMode.ToString());
                return null;
        }
    }

    public void ArrowButton(bool nextPage)
    {
        // Passes the id of the target page's first item, so ShowItems opens that page with its
        // first slot selected; this relies on the arrows being disabled when no such page exists.
        ShowItems(GameManager.Instance.Game.Shop.Inventory[GetIndexOfFirstItemInPage(nextPage ? currentPage + 1 : currentPage - 1)].Id);
        SoundManager.Instance.PlayLeftRightArrowButtonSound();
    }
}
