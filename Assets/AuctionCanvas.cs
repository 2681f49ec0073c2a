/*
 * Drives the auction screens through one Animator. The buy selection, buy, storage and sell phases
 * each fire a trigger, tell the music manager an auction began and initialize the matching
 * sub-screen. While an auction runs, the tablet lying on the table is hidden and at most one of
 * two dynamic canvases is shown: buy and storage share one, and sell has its own. ReadyToExit
 * undoes this and hands music back to the shop's district. The exit button is routed by the
 * current Animator state to whichever sub-screen is showing.
 */
using UnityEngine;

public class AuctionCanvas : MonoBehaviour
{
    [SerializeField] private TabletCanvas tabletCanvas;
    [SerializeField] private GameObject auctionBuyAndStorageDynamicCanvas;
    [SerializeField] private GameObject auctionSellDynamicCanvas;

    [SerializeField] private AuctionBuySelection auctionBuySelection;

    [SerializeField] private AuctionBuy auctionBuy;

    [SerializeField] private AuctionStorage storageAuction;

    [SerializeField] private AuctionSell auctionSell;

    private void StateChange(string newState)
    {
        GetComponent<Animator>().SetTrigger(newState);
    }

    public void InitializeAuctionBuySelection(int itemsNumber)
    {
        // Hides the table tablet before the phase starts; ReadyToExit is the only method here that
        // shows it again.
        SetTabletOnTheTableVisibility(false);
        StateChange("auctionBuySelection");

        MusicManager.Instance.AuctionHasStarted();

        auctionBuySelection.Initialize(itemsNumber);

        SetAuctionDynamicCanvas(AuctionType.BUY);
    }
    
    public void ReadyToStartAuctionBuy(Customer auction)
    {
        StateChange("startAuctionBuy");
        auctionBuy.Initialize(auction);
    }

    public void BackToAuctionBuySelection()
    {
        StateChange("endAuctionBuy");
        // The scan button can leave the tablet open during a buy, so it is closed before the
        // selection is repopulated.
        CloseTabletIfOpened();

        auctionBuySelection.PopulateScene();

        SoundManager.Instance.PlayAuctionExitSound();
    }

    public void ReadyToStorageAuction(int itemsNumber)
    {
        SetTabletOnTheTableVisibility(false);
        StateChange("storageAuction");

        MusicManager.Instance.AuctionHasStarted();

        storageAuction.Initialize(itemsNumber);

        SetAuctionDynamicCanvas(AuctionType.STORAGE);
    }

    public void ReadyToStartAuctionSell(Customer auction)
    {
        SetTabletOnTheTableVisibility(false);
        StateChange("auctionSell");

        MusicManager.Instance.AuctionHasStarted();

        auctionSell.Initialize(auction);
        // Selling starts with both dynamic canvases hidden, unlike buy and storage, which show
        // their shared one.
        HideAllAuctionDynamicCanvas();
    }

    public void ReadyToExit()
    {
        SetTabletOnTheTableVisibility(true);
        CloseTabletIfOpened();
        HideAllAuctionDynamicCanvas();

        StateChange("exit");

        // Music returns to the track for the district of the player's current shop.
        MusicManager.Instance.SpecialMomentHasEnded(GameManager.Instance.Game.Shop.BaseShop.District);
    }

    public void AuctionExitButton()
    {
        // Only one state can be current, so at most one sub-screen gets the call; in any other
        // state the press does nothing.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("AuctionBuySelection"))
        {
            auctionBuySelection.ExitButton();
        }

        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("AuctionBuy"))
        {
            auctionBuy.LeaveAuctionButton();
        }

        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("StorageAuction"))
        {
            storageAuction.LeaveAuctionButton();
        }
    }

    public void ScanButton(InventoryItem inventoryItem, ItemDescriptionType itemDescriptionType)
    {
        tabletCanvas.ShowScanItem(inventoryItem, false, itemDescriptionType, false);
    }

    private void SetTabletOnTheTableVisibility(bool isVisible)
    {
        // Depends on hierarchy order: the tablet canvas's second child must carry
        // TabletOnTheTable, or GetComponent returns null and the call throws.
        tabletCanvas.transform.GetChild(1).GetComponent<TabletOnTheTable>().SetTabletVisibility(isVisible);
    }

    private void CloseTabletIfOpened()
    {
        if (tabletCanvas.isTabletOpened)
        {
            tabletCanvas.CloseTablet();
        }
    }

    public void SetAuctionDynamicCanvas(AuctionType auctionType)
    {
        // BUY and STORAGE fall through to the same case. An unhandled value only logs an error and
        // leaves both canvases as they were.
        switch (auctionType)
        {
            case AuctionType.BUY:
            case AuctionType.STORAGE:
                auctionBuyAndStorageDynamicCanvas.SetActive(true);
                auctionSellDynamicCanvas.SetActive(false);
                break;
            case AuctionType.SELL:
                auctionBuyAndStorageDynamicCanvas.SetActive(false);
                auctionSellDynamicCanvas.SetActive(true);
                break;
            default:
                Debug.LogError("AuctioType " + auctionType.ToString() + " not managed!");
                break;
        }
    }

    private void HideAllAuctionDynamicCanvas()
    {
        auctionBuyAndStorageDynamicCanvas.SetActive(false);
        auctionSellDynamicCanvas.SetActive(false);
    }
}
