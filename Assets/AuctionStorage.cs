/*
 * Runs a storage auction: a single lot of up to four generated items, sold together for one bid.
 * Initialize fills the item slots and starts the common auction values from the summed prices. The
 * storage door must be opened before the first bid. When the player wins, EndAuction splits the
 * winning bid across the items in proportion to their prices and buys each of them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;
using System.Collections.Generic;

public class AuctionStorage : Auction
{
    [SerializeField] private Transform itemsOnAuctionBlock;
    [SerializeField] private Button storageDoorButton;

    /// <summary>
    /// This is the number of ItemAsset slots that Initialize indexes under itemsOnAuctionBlock.
    /// </summary>
    private const int MAX_ITEMS_IN_STORAGE = 4;

    private List<Customer> itemsInStorageList = new List<Customer>();

    public void Initialize(int itemsNumber)
    {
        itemsInStorageList = CustomerGeneratorService.GenerateAuctionSellerCustomers(
            itemsNumber,
            AuctionType.STORAGE,
            GameManager.Instance.Game.FameLevel,
            GameManager.Instance.Game.Difficulty,
            GameManager.Instance.Game.Shop,
            GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE),
            GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());

        ItemAsset[] itemsInStorage = itemsOnAuctionBlock.GetComponentsInChildren<ItemAsset>();

        // The lot's estimated and original prices are the sums over the items that are shown.
        long totalEstimatedPrice = 0;
        long totalOriginalPrice = 0;

        // Slots beyond the generated count are hidden and made unclickable. For example, 2 items
        // fill slots 0 and 1 and disable slots 2 and 3.
        for (int i = 0; i < MAX_ITEMS_IN_STORAGE; i++)
        {
            if (itemsInStorageList.Count > i)
            {
                itemsInStorage[i].Initialize(itemsInStorageList[i].InventoryItem.Item, true, false);
                itemsInStorage[i].GetComponent<Button>().interactable = true;
                totalEstimatedPrice += itemsInStorageList[i].EstimatedPrice;
                totalOriginalPrice += itemsInStorageList[i].InventoryItem.Item.FinalPrice;
            }
            else
            {
                itemsInStorage[i].Invisibilize();
                itemsInStorage[i].GetComponent<Button>().interactable = false;
            }
        }

        InitializeCommonValues(totalEstimatedPrice, totalOriginalPrice, false, Rarity.COMMON);
        // Before the door opens, the director's speech uses a price of 0; StorageDoorButton later
        // announces nextBid.
        directorText.text = TextService.GetAuctionDirectorStartingSpeech(AuctionType.STORAGE, 0, false);
        storageDoorButton.interactable = true;
    }

    #region buttons

    public void StorageDoorButton()
    {
        storageDoorButton.interactable = false;
        StateChange("storageOpen");

        SoundManager.Instance.PlayAuctionStorageDoorSound();

        directorText.text = TextService.GetAuctionDirectorStartingPriceSpeech(nextBid);
    }

    public void EnableBidButton()
    {
        bidButton.interactable = GameManager.Instance.Game.Cash >= nextBid;
    }

    public override void EndAuction()
    {
        if (actionAlreadyCalled)
            return;

        actionAlreadyCalled = true;
        PerformCommonEndOfAuctionBuyOperations();

        // Each item's share is its price times bid/total. For example, a bid of 900 on items
        // priced 300, 200 and 500 gives a factor of 0.9. The first two items cost 270 and 180, and
        // the last takes the remaining 450.
        if (isPgWinning)
        {
            long totalPrice = 0L;
            foreach (Customer seller in itemsInStorageList)
                totalPrice += seller.InventoryItem.Item.FinalPrice;

            float factor = (float)currentBid.Value / totalPrice;
            long remainingBid = currentBid.Value;
            foreach (Customer seller in itemsInStorageList)
            {
                // Each share is rounded down and the last item takes what is left, so the shares
                // add up to the bid.
                long itemPricePaid = seller == itemsInStorageList[itemsInStorageList.Count - 1] ? remainingBid : (long)(factor * seller.InventoryItem.Item.FinalPrice);
                remainingBid -= itemPricePaid;
                GameManager.Instance.Game.Buy(seller.InventoryItem, itemPricePaid);
            }

            GameManager.Instance.Game.GameStats.AuctionCompleted(AuctionType.STORAGE);
        }
        
    }

    /// <summary>
    /// The first press opens the door instead of bidding, so the player sees the lot before
    /// committing.
    /// </summary>
    public override void BidButton()
    {
        if (IsStorageDoorClosed())
            StorageDoorButton();
        else
            StandardBidButton();
    }

    private bool IsStorageDoorClosed()
    {
        // The door counts as closed while its button is still interactable, because
        // StorageDoorButton turns it off when opening.
        return storageDoorButton.interactable;
    }

    public override void LeaveAuctionButton()
    {
        PauseAuctionBeforeExit();
    }

    public override void ExitAuction()
    {
        FaderCanvas.Instance.Fade(gameObject);
    }

    private void ExecuteAfterFade()
    {
        GetComponentInParent<AuctionCanvas>().ReadyToExit();
    }

    public void ScanItem(int index)
    {
        // The index follows the list order, which is also the order in which Initialize fills the
        // slots.
        GetComponentInParent<AuctionCanvas>().ScanButton(itemsInStorageList[index].InventoryItem, ItemDescriptionType.BASIC);
    }
    #endregion
}
