/*
 * Runs an auction where the player sells one of their own items. Bids from others drive the price.
 * The start button places the first non-player bid and speeds up the Animator. A fake item instead
 * opens a window that can lead to SeizeAndExit, which removes the item and lowers reputation. The
 * leave button only fast-forwards the animation. EndAuction sells at the current bid and shows the
 * result window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;

public class AuctionSell : Auction
{
    [SerializeField] private ItemAsset itemAsset;
    [SerializeField] private TextMeshProUGUI itemDescriptionText;
    [SerializeField] private GameObject startAuctionButton;

    /// <summary>
    /// STANDARD_SPEED is the Animator speed once the auction is started. FAST_FORWARD_SPEED is the
    /// speed after the leave button is pressed. FAKE_ITEM_REPUTATION_CHANGE is the reputation
    /// change shown in the fake-item window and applied by SeizeAndExit.
    /// </summary>
    private const float STANDARD_SPEED = 1.5f;
    private const float FAST_FORWARD_SPEED = 15f;
    private const int FAKE_ITEM_REPUTATION_CHANGE = -15;

    #region auction management
    public void Initialize(Customer auction)
    {
        this.auction = auction;

        InitializeCommonValues(this.auction.EstimatedPrice, this.auction.InventoryItem.Item.FinalPrice, true, this.auction.InventoryItem.Item.FinalRarity);

        itemAsset.Initialize(this.auction.InventoryItem.Item, true, false);

        directorText.text = TextService.GetAuctionDirectorStartingSpeech(AuctionType.SELL, this.nextBid, this.auction.InventoryItem.Item.Fake);

        itemDescriptionText.text = this.auction.InventoryItem.GetDescription(ItemDescriptionType.COMPACT);

        startAuctionButton.GetComponent<Button>().interactable = true;
        startAuctionButton.SetActive(true);
    }
    #endregion

    #region buttons

    public override void BidButton()
    {
        StartAuctionButton();
    }

    public override void LeaveAuctionButton()
    {
        FastForwardButton();
    }

    private void StartAuctionButton()
    {
        // A fake item stops here, before any bid is placed, so the start button stays visible.
        if (auction.InventoryItem.Item.Fake)
        {
            AllWindowsCanvas.Instance.ShowAuctionSellFakeItemWindow(this, FAKE_ITEM_REPUTATION_CHANGE);
            return;
        }
        // The opening bid comes from a non-player bidder, and then the next bid amount is
        // computed.
        Bid(isPlayer: false);
        EvaluateNextBid();
        startAuctionButton.SetActive(false);
        GetComponent<Animator>().speed = STANDARD_SPEED;
        transform.GetComponentInParent<AuctionCanvas>().SetAuctionDynamicCanvas(AuctionType.SELL);
    }

    public override void EndAuction()
    {
        if (actionAlreadyCalled)
            return;

        actionAlreadyCalled = true;
        // The sale is not tied to who is winning; the item is always sold at currentBid, once.
        GameManager.Instance.Game.Sell(auction.InventoryItem, currentBid.Value);
        GameManager.Instance.Game.GameStats.AuctionCompleted(AuctionType.SELL);

        AllWindowsCanvas.Instance.ShowEndAuctionWindow(this, currentBidder, currentBid.Value);
        SoundManager.Instance.PlayAuctionWinSound();
    }

    private void FastForwardButton()
    {
        GetComponent<Animator>().speed = FAST_FORWARD_SPEED;
    }

    /// <summary>
    /// The item is removed by its inventory Id and reputation changes by -15, with no sale and no
    /// auction counted.
    /// </summary>
    public void SeizeAndExit()
    {
        GameManager.Instance.Game.Shop.RemoveItem(auction.InventoryItem.Id);
        GameManager.Instance.Game.Player.ChangeReputation(FAKE_ITEM_REPUTATION_CHANGE);
        ExitAuction();
    }

    public override void ExitAuction()
    {
        FaderCanvas.Instance.Fade(gameObject);
    }

    private void ExecuteAfterFade()
    {
        GetComponentInParent<AuctionCanvas>().ReadyToExit();
    }

    public void ScanButton()
    {
        GetComponentInParent<AuctionCanvas>().ScanButton(auction.InventoryItem, ItemDescriptionType.FULL);
    }
    #endregion
}
