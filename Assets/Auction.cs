/*
 * Runs the shared logic of an auction screen in which the player bids against generated rival
 * bidders. A subclass calls InitializeCommonValues to draw a random starting bid and a random
 * ceiling for rival bids. Player bids go through StandardBidButton and rival bids through
 * CustomerBidCheckpoint. Both call Bid, which advances the shown offer and works out the next bid,
 * and then EvaluateNextBid, which picks the next rival checkpoint or ends rival bidding once
 * nextBid passes maxBid. Two coroutines started on enable map keys to the bid and leave buttons,
 * and they are blocked while the auction is paused.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class Auction : MonoBehaviour
{
    [SerializeField]
    protected TextMeshProUGUI directorText;
    [SerializeField]
    private TextMeshProUGUI actualOfferText;
    [SerializeField]
    protected Button bidButton;
    [SerializeField]
    protected Button leaveAuctionButton;

    /// <summary>
    /// Refilled with 4 to 6 generated full names each time; rival bids take a name from here other
    /// than the current bidder's.
    /// </summary>
    protected List<string> usersList = new List<string>();

    /// <summary>
    /// The starting bid is the final price times a random factor: 0.45 to 0.6 in a buy auction,
    /// 0.55 to 0.7 in a sell auction.
    /// </summary>
    private const float AUCTION_BUY_STARTING_BID_MODIFIER_MIN = 0.45f;
    private const float AUCTION_BUY_STARTING_BID_MODIFIER_MAX = 0.6f;
    private const float AUCTION_SELL_STARTING_BID_MODIFIER_MIN = 0.55f;
    private const float AUCTION_SELL_STARTING_BID_MODIFIER_MAX = 0.7f;

    /// <summary>
    /// Factors for the rival ceiling; in a sell auction both bounds are also shifted by the item's
    /// rarity modifier.
    /// </summary>
    private const float AUCTION_BUY_MAX_BID_MODIFIER_MIN = 0.8f;
    private const float AUCTION_BUY_MAX_BID_MODIFIER_MAX = 0.95f;
    private const float AUCTION_SELL_MAX_BID_MODIFIER_MIN = 0.95f;
    private const float AUCTION_SELL_MAX_BID_MODIFIER_MAX = 1.05f;

    private const int AUCTION_BID_MULTIPLIER = 5;

    private const int CUSTOMER_BID_CHECKPOINT_TOTAL_NUMBER = 5;

    private const int GENERATED_CUSTOMER_NAMES_MIN = 4;
    private const int GENERATED_CUSTOMER_NAMES_MAX = 6;

    private bool isStartingBid = true;

    protected Customer auction;

    /// <summary>
    /// Highest offer the rival side will reach; once nextBid exceeds it, EvaluateNextBid stops
    /// rival bids.
    /// </summary>
    protected long maxBid;
    protected SafeLong currentBid;
    protected string currentBidder;
    protected long nextBid;

    /// <summary>
    /// A value of 0 or less means no rival bid fires; it starts at 0 and becomes -1 when the rival
    /// is out.
    /// </summary>
    private int bidCheckPointID;

    protected bool isPgWinning;
    private bool isAuctionPaused = false;
    private bool isAuctionSell;
    /// <summary>
    /// Set by Bid and cleared only by InitializeCommonValues or ResetActionAlreadyCalled, so at
    /// most one bid lands between resets.
    /// </summary>
    protected bool actionAlreadyCalled = false;

    public abstract void BidButton();
    public abstract void EndAuction();
    public abstract void LeaveAuctionButton();
    public abstract void ExitAuction();

    /// <summary>
    /// OnDisable stops both watchers, so re-enabling restarts them without leaving duplicates
    /// running.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(BidKeyWatcher());
        StartCoroutine(LeaveAuctionKeyWatcher());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// isAuctionSell is stored before the price helpers and UpdateActualOffer read it. The offer
    /// resets to 0 with setColor false, which skips the sell branch that reads
    /// auction.InventoryItem. nextBid then holds the starting bid that the first Bid call places.
    /// </summary>
    protected void InitializeCommonValues(long estimatedPrice, long finalPrice, bool isAuctionSell = false, Rarity itemRarity = Rarity.COMMON)
    {
        this.isAuctionSell = isAuctionSell;
        GetComponent<Animator>().speed = 1;
        maxBid = GetMaxBid(estimatedPrice, this.isAuctionSell, itemRarity);
        nextBid = GetStartingBid(finalPrice, this.isAuctionSell);
        isStartingBid = true;
        isAuctionPaused = false;
        actionAlreadyCalled = false;
        actualOfferText.color = Color.white;
        UpdateActualOffer(0, false, false);
        GenerateAuctionUsersList();
    }

    protected void UpdateActualOffer(long newOffer, bool isPlayer, bool setColor = true)
    {
        currentBid = new SafeLong(newOffer);
        actualOfferText.text = TextService.GetLabelAndValue(LocalizationManager.Instance.GetTextByKey("now"), LocalizationManager.Instance.GetLocalizedStringForCurrency(newOffer));

        if (setColor)
        {
            // With Paid at 800, a bid of 900 turns green and a bid of exactly 800 turns red; in a
            // buy auction, green means the player leads.
            if (isAuctionSell)
            {
                actualOfferText.color = currentBid.Value > auction.InventoryItem.Paid ? TextService.GREEN_TEXT_COLOR : TextService.RED_TEXT_COLOR;
            }
            else
            {
                actualOfferText.color = isPlayer ? TextService.GREEN_TEXT_COLOR : TextService.RED_TEXT_COLOR;
            }
        }
    }

    protected void GenerateAuctionUsersList()
    {
        usersList.Clear();

        // The int overload of Random.Range excludes the upper bound, so the +1 gives 4, 5 or 6
        // names.
        int namesCount = Random.Range(GENERATED_CUSTOMER_NAMES_MIN, GENERATED_CUSTOMER_NAMES_MAX + 1);
        for (int i = 0; i < namesCount; i++)
        {
            usersList.Add(DatabaseManager.Instance.DataService.GetRandomGenerality().GetFullName());
        }
    }

    public static long GetStartingBid(long itemFinalPrice, bool isAuctionSell)
    {
        float min = isAuctionSell ? AUCTION_SELL_STARTING_BID_MODIFIER_MIN : AUCTION_BUY_STARTING_BID_MODIFIER_MIN;
        float max = isAuctionSell ? AUCTION_SELL_STARTING_BID_MODIFIER_MAX : AUCTION_BUY_STARTING_BID_MODIFIER_MAX;

        // Example: a final price of 1000 in a buy auction with a roll of 0.5 gives 500 before the
        // increment rounding.
        return Utils.GetPriceRoundedByIncrement(Utils.RoundToLong(Mathf.Ceil(itemFinalPrice * Random.Range(min, max))));
    }

    public static long GetMaxBid(long customerFinalPrice, bool isAuctionSell, Rarity itemRarity)
    {
        float min = isAuctionSell ? AUCTION_SELL_MAX_BID_MODIFIER_MIN + RarityMethods.GetPriceModifierForAuctionSell(itemRarity) : AUCTION_BUY_MAX_BID_MODIFIER_MIN;
        float max = isAuctionSell ? AUCTION_SELL_MAX_BID_MODIFIER_MAX + RarityMethods.GetPriceModifierForAuctionSell(itemRarity) : AUCTION_BUY_MAX_BID_MODIFIER_MAX;

        // A buy auction worth 2000 with a roll of 0.9 gives a ceiling of 1800 before rounding.
        return Utils.GetPriceRoundedByIncrement(Utils.RoundToLong(Mathf.Ceil(customerFinalPrice * Random.Range(min, max))));
    }

    public static long GetNextBid(long currentOffer)
    {
        // Adds five price increments: if the increment for 500 were 10, the next bid would be 550
        // before rounding.
        return Utils.GetPriceRoundedByIncrement(currentOffer + Utils.GetIncrementToIncreasePrice(currentOffer) * AUCTION_BID_MULTIPLIER);
    }

    public IEnumerator BidKeyWatcher()
    {
        while (bidButton.gameObject.activeSelf)
        {
            yield return new WaitUntil(() => !isAuctionPaused && bidButton.interactable && ControlsService.GetDealKeyPressed());
            BidButton();
            // Moves on one frame before waiting for the key again; the loop ends once the button's
            // object is inactive.
            yield return null;
        }
    }

    public IEnumerator LeaveAuctionKeyWatcher()
    {
        while (leaveAuctionButton.gameObject.activeSelf)
        {
            // Unlike the bid watcher, this one ignores interactable, so the leave key works
            // whenever the auction isn't paused.
            yield return new WaitUntil(() => !isAuctionPaused && ControlsService.GetNoDealKeyPressed());
            LeaveAuctionButton();
            yield return null;
        }
    }

    private void CustomerBidCheckpoint(int checkpointID)
    {
        // A rival bid fires only once the reached checkpoint is at or past the chosen one.
        if (bidCheckPointID > 0 && checkpointID >= bidCheckPointID)
        {
            Bid(false);
            EvaluateNextBid();
        }
    }

    protected void EvaluateNextBid()
    {
        if (nextBid <= maxBid)
        {
            bidCheckPointID = Utils.GetRandomIndexForTable(CUSTOMER_BID_CHECKPOINT_TOTAL_NUMBER);
        }
        else
        {
            bidCheckPointID = -1;
        }
    }

    protected void Bid(bool isPlayer)
    {
        if (actionAlreadyCalled)
        {
            return;
        }

        actionAlreadyCalled = true;

        // nextBid is recomputed from the new currentBid. GetNewBidderName runs before
        // currentBidder is replaced, so the previous bidder is left out.
        UpdateActualOffer(nextBid, isPlayer);
        isPgWinning = isPlayer;

        nextBid = GetNextBid(currentBid.Value);

        // se non posso fare l'offerta successiva, disattivo il bottone di offerta
        if (!isPlayer && GameManager.Instance.Game.Cash >= nextBid)
        {
            StartCoroutine(EnableBidButton());
        }
        else
        {
            bidButton.interactable = false;
        }

        currentBidder = isPlayer ? GameManager.Instance.Game.Player.Nickname : GetNewBidderName();
        directorText.text = TextService.GetAuctionDirectorNewOfferSpeech(currentBidder, currentBid.Value, nextBid);

        StateChange("bid");

        // The first bid of each auction plays the start sound instead of an offer sound.
        if (isStartingBid)
        {
            SoundManager.Instance.PlayAuctionStartSound();
            isStartingBid = false;
        }
        else
        {
            SoundManager.Instance.PlayAuctionOfferSound(isPlayer);
        }
    }

    private void DisableBidButton()
    {
        bidButton.interactable = false;
    }

    private IEnumerator EnableBidButton()
    {
        bidButton.interactable = false;
        yield return new WaitForSeconds(0.5f);
        bidButton.interactable = true;
    }

    private string GetNewBidderName()
    {
        // Works on a copy so usersList keeps every name; Remove drops only the first match, so
        // with 4 to 6 names at least 3 remain.
        List<string> availableUsersList = usersList.ToList();

        availableUsersList.Remove(currentBidder);

        return availableUsersList[Utils.GetRandomIndexForList(availableUsersList.Count)];
    }

    protected void StandardBidButton()
    {
        Bid(true);
        EvaluateNextBid();
    }

    protected void PauseAuctionBeforeExit()
    {
        // Speed 0 freezes the Animator, and the paused flag blocks both key watchers until
        // ReturnToAuction undoes both.
        GetComponent<Animator>().speed = 0;
        isAuctionPaused = true;
        AllWindowsCanvas.Instance.ShowAuctionInterruptedWindow(this);

        SoundManager.Instance.PlayAlertSound();
    }

    public void ReturnToAuction()
    {
        GetComponent<Animator>().speed = 1;
        isAuctionPaused = false;
    }

    protected void StateChange(string triggerName)
    {
        GetComponent<Animator>().SetTrigger(triggerName);
    }

    protected void PerformCommonEndOfAuctionBuyOperations()
    {
        AllWindowsCanvas.Instance.ShowEndAuctionWindow(this, currentBidder, currentBid.Value);

        if (isPgWinning)
        {
            SoundManager.Instance.PlayAuctionWinSound();
        }
        else
        {
            SoundManager.Instance.PlayAuctionLoseSound();
        }
    }

    public void ResetActionAlreadyCalled()
    {
        actionAlreadyCalled = false;
    }
}
