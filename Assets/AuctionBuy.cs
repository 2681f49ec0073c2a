/*
 * Runs an auction where the player bids to buy one item from a seller Customer. Initialize fills
 * the shared Auction fields and the item display, then gates the bid button on cash. EndAuction
 * hands the item to the player's game state only if the player is winning at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;

public class AuctionBuy : Auction
{
    [SerializeField] private ItemAsset itemAsset;
    [SerializeField] private TextMeshProUGUI itemDescriptionText;

    #region auction management

    public void Initialize(Customer auction)
    {
        this.auction = auction;

        InitializeCommonValues(this.auction.EstimatedPrice, this.auction.InventoryItem.Item.FinalPrice, false, Rarity.COMMON);

        itemAsset.Initialize(this.auction.InventoryItem.Item, true, false);

        // The bid button is enabled only when cash covers the opening bid; for example, with 500
        // cash and a nextBid of 600 it starts disabled.
        bidButton.interactable = GameManager.Instance.Game.Cash >= this.nextBid;

        directorText.text = TextService.GetAuctionDirectorStartingSpeech(AuctionType.BUY, this.nextBid, false);

        itemDescriptionText.text = this.auction.InventoryItem.GetDescription(ItemDescriptionType.COMPACT);
    }

    public override void EndAuction()
    {
        // actionAlreadyCalled is set before any other step, so a repeated EndAuction call cannot
        // buy the item or count the auction twice.
        if (actionAlreadyCalled)
            return;

        actionAlreadyCalled = true;
        PerformCommonEndOfAuctionBuyOperations();

        if (isPgWinning)
        {
            // The item is paid for at the final currentBid value, not at its estimated or base
            // price.
            GameManager.Instance.Game.Buy(this.auction.InventoryItem, currentBid.Value);
            GameManager.Instance.Game.GameStats.AuctionCompleted(AuctionType.BUY);
        }
    }

    #endregion

    #region button actions

    public override void BidButton()
    {
        StandardBidButton();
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
        GetComponentInParent<AuctionCanvas>().BackToAuctionBuySelection();
    }

    public void ScanButton()
    {
        GetComponentInParent<AuctionCanvas>().ScanButton(auction.InventoryItem, ItemDescriptionType.COMPACT);
    }

    #endregion

}
