/*
 * Drives the item info panel used when picking an inventory item to sell at auction. ShowButtons
 * shows the info button and labels and enables the sell button according to IsItemChoosable. A
 * click on the sell button plays a sound and fades this object, but only while the tablet section
 * is in choose-for-auction mode. ExecuteAfterFade builds an auction buyer from the current item
 * and game state, hands it to the auction canvas and closes the tablet.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelItemForAuction : ItemInfoPanel
{
    [SerializeField] private TabletButton sellOnAuctionButton;
    [SerializeField] private Button infoButton;
    [SerializeField] private TabletItemsSection tabletItemsSection;
    


    void Awake()
    {
        sellOnAuctionButton.GetComponent<Button>().onClick.AddListener(delegate { ChooseButtonForAuction(); });
        
    }

    private void OnDestroy()
    {
        // This clears every listener on the button, not only the one added in Awake.
        sellOnAuctionButton.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    public override void ShowButtons()
    {
        if (!infoButton.gameObject.activeSelf)
            infoButton.gameObject.SetActive(true);

        if (!IsItemChoosable())
        {
            // A blocked item gets a disabled button whose text depends on whether the item has a
            // task.
            sellOnAuctionButton.Initialize(TextService.CannotChooseItemButtonDescription(currentItem.HasTask), false);
        }
        else
        {
        sellOnAuctionButton.Initialize(AuctionTypeMethods.GetName(AuctionType.SELL), true);
            
        }
    }

    /// <summary>
    /// A non-empty id replaces currentItem before checking, so the call also changes what the panel
    /// later sells.
    /// </summary>
    public override bool IsItemChoosable(string inventoryItemID = "")
    {
        if(!string.IsNullOrEmpty(inventoryItemID))
            currentItem = GameManager.Instance.Game.Shop.GetInventoryItem(inventoryItemID);
        
        return !currentItem.IdentifiedAsFake &&
               (int)currentItem.Item.FinalRarity >= (int)AuctionTypeMethods.GetMinimumItemRarity(AuctionType.SELL)
               && !currentItem.HasTask;
    }

    public void ChooseButtonForAuction()
    {
        if (tabletItemsSection.CurrentMode == TabletItemSectionMode.CHOOSE_ITEM_FOR_ACUTION)
        {
            SoundManager.Instance.PlayTabletButtonSound();
            FaderCanvas.Instance.Fade(this.gameObject);
        }
    }
    private void ExecuteAfterFade()
    {
        FindObjectOfType<AuctionCanvas>().ReadyToStartAuctionSell(GenerateCustomerForAuctionSell());
        this.GetComponentInParent<TabletCanvas>().CloseTablet();
    }
    private Customer GenerateCustomerForAuctionSell()
    {
        return CustomerGeneratorService.GenerateAuctionBuyerCustomer(currentItem, GameManager.Instance.Game.FameLevel,
            GameManager.Instance.Game.Difficulty, GameManager.Instance.Game.Shop, GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());
    }

    public void InfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(TextService.Capitalize(Localization.LocalizationManager.Instance.GetTextByKey("chooseAnItem")),
            TextService.GetAuctionDescription(AuctionType.SELL, 0, AuctionTypeMethods.GetMinimumItemRarity(AuctionType.SELL)), true);
    }
}
