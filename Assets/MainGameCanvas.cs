/*
 * Runs the counter cycle for each customer through an Animator: public ReadyTo methods set
 * triggers, and phase methods prepare the item, build a Trade, run the haggle and settle the
 * result on GameManager's Game. Flags such as goBackInQueue, tradeWasADeal and
 * fakeItemRecoginzedByCustomer are stored before a trigger. NextCustomer, EndTrade and
 * EndTradeByCustomer read them later. CurrentCustomer is always the queue's first customer.
 * Shelves are redrawn on the shop's inventory-change event while the canvas is enabled.
 */
using UnityEngine;

public class MainGameCanvas : MonoBehaviour
{
    [SerializeField]
    private MainGameDirector mainGameDirector;
    [SerializeField]
    private TabletCanvas tabletCanvas;
    [SerializeField]
    private ShopAsset shopAsset;
    [SerializeField]
    private CustomerQueue customerQueue;
    [SerializeField]
    private ItemAsset itemOnTable;
    [SerializeField]
    private TradeDetails tradeDetails;
    [SerializeField]
    private CounterOfferDisplay counterOfferDisplay;

    /// <summary>
    /// Read from the queue on every access, so after DismissCustomer or LaterCustomer it refers to
    /// the next customer.
    /// </summary>
    public Customer CurrentCustomer { get { return customerQueue.FirstCustomer; } }

    public bool TradeWasADeal { get { return tradeWasADeal; } }
    public TabletCanvas TabletCanvas { get { return tabletCanvas; } }

    /// <summary>
    /// True only while layer 0 is in the LetsSee or WhatUDo state; sellers and pawners get the
    /// quick-estimate button only then.
    /// </summary>
    public bool IsPreTradePhase {
        get { return GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LetsSee") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("WhatUDo"); }
    }

    /// <summary>
    /// Set by ReadyToNextCustomer and read by NextCustomer: true sends the customer to the back of
    /// the queue, false dismisses them.
    /// </summary>
    private bool goBackInQueue;
    /// <summary>
    /// Outcome of the current trade, read by EndTrade and by the parameterless ReadyToEndTrade.
    /// </summary>
    private bool tradeWasADeal;
    /// <summary>
    /// Set when the customer ends the trade by spotting a fake; it decides which speech
    /// EndTradeByCustomer plays.
    /// </summary>
    private bool fakeItemRecoginzedByCustomer;

    /// <summary>
    /// Built by InitializeTrade and rebuilt by FakeRecognizedByPlayer. A CustomerOffer of -1 makes
    /// InitializeTrade cap counter-offers by the item's price instead.
    /// </summary>
    private Trade trade;

    private void Start()
    {
        InitializeShopAsset();
        InitializeItemsOnShelves();
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled canvas stops redrawing the shelves.
        // Game must already exist when the canvas is enabled.
        GameManager.Instance.Game.Shop.OnChangeInventory += InitializeItemsOnShelves;
    }

    private void OnDisable()
    {
        GameManager.Instance.Game.Shop.OnChangeInventory -= InitializeItemsOnShelves;
    }

    public void InitializeShopAsset()
    {
        shopAsset.RenderShop();
        tradeDetails.SetHaggleBoardSprite();
    }

    public void InitializeItemsOnShelves()
    {
        shopAsset.RenderItemsOnShelves();
    }

    #region Open Shop
    public void ReadyToOpenShop()
    {
        GetComponent<Animator>().SetTrigger("Open");
    }
    #endregion

    #region Customer Talk
    public void ReadyToTalk()
    {
        GetComponent<Animator>().SetTrigger("CustomerTalk");
    }
    #endregion

    #region Next Customer
    public void ReadyToNextCustomer(bool goBackInQueue)
    {
        // The speech is reset and the queue choice stored before the trigger, because NextCustomer
        // reads goBackInQueue.
        GetComponent<DialogueManager>().ResetSpeech();
        this.goBackInQueue = goBackInQueue;
        GetComponent<Animator>().SetTrigger("NextPlease");
    }
    #endregion

    #region Lets See Item
    public void ReadyToLetsSee()
    {
        GetComponent<Animator>().SetTrigger("ScanItem");
        itemOnTable.StopHighlightingItem();
    }

    public void ReadyToWhatUDo()
    {
        GetComponent<Animator>().SetTrigger("ScanExit");
    }
    #endregion

    #region Trade
    public void ReadyToTrade()
    {
        GetComponent<Animator>().SetTrigger("LetsTrade");
    }

    public void ReadyToLastCall()
    {
        GetComponent<Animator>().SetTrigger("LastCall");
        counterOfferDisplay.StopHighlithingAllButDealNopeButtons();
    }

    public void ReadyToBrainwash()
    {
        GetComponent<Animator>().SetTrigger("Brainwash");
    }
    #endregion

    #region End Trade
    /// <summary>
    /// Stores the outcome first, because the parameterless overload reads tradeWasADeal.
    /// </summary>
    public void ReadyToEndTrade(bool wasTradeADeal)
    {
        tradeWasADeal = wasTradeADeal;
        ReadyToEndTrade();
    }

    /// <summary>
    /// Settles the deal in Game with the stored outcome before triggering EndTrade. If called
    /// directly, it reuses whatever outcome was stored last.
    /// </summary>
    public void ReadyToEndTrade()
    {
        GetComponent<DialogueManager>().ResetSpeech();

        GameManager.Instance.Game.EndDeal(tradeWasADeal);

        GetComponent<Animator>().SetTrigger("EndTrade");
        counterOfferDisplay.StopHighlithingAll();
    }

    /// <summary>
    /// Stores the outcome and the fake flag for the customer-ended path; unlike ReadyToEndTrade, it
    /// does not call EndDeal.
    /// </summary>
    private void ReadyToEndTradeByCustomer(bool wasTradeADeal, bool fakeItemRecognized = false)
    {
        tradeWasADeal = wasTradeADeal;
        fakeItemRecoginzedByCustomer = fakeItemRecognized;

        GetComponent<Animator>().SetTrigger("EndTradeByCustomer");
        counterOfferDisplay.StopHighlithingAll();
    }
    #endregion

    #region End Day
    public void ReadyToEndDay()
    {
        GetComponent<Animator>().SetTrigger("NoMoreCustomers");
        mainGameDirector.GoToEndDay();
    }
    #endregion

    private void InitializeCustomerQueue()
    {
        // When the director reports a loaded game, OpenShop is skipped and the flag cleared, so
        // only the first call after loading skips it.
        if (!mainGameDirector.IsGameLoaded)
        {
            GameManager.Instance.OpenShop();
        }
        else
        {
            mainGameDirector.IsGameLoaded = false;
        }

        customerQueue.Initialize();
    }

    private void ActivateFirstCustomer()
    {
        // A buyer needs an unlocked item the shop still holds. Otherwise it gets a new sellable
        // item. If the shop has none, the table is hidden, the already-sold speech plays, and the
        // method returns before the button and first speech are set.
        if (CurrentCustomer.Type == CustomerType.BUYER)
        {
            if (!CurrentCustomer.HasInventoryItem || !GameManager.Instance.Game.Shop.HasInventoryItem(CurrentCustomer.InventoryItem.Id) || CurrentCustomer.InventoryItem.Locked)
            {
                if (!GameManager.Instance.Game.Shop.HasSellableItems())
                {
                    InvisibilizeItemOnTable();
                    GetComponent<DialogueManager>().AlreadySoldSpeech();
                    return;
                }
                else
                {
                    CustomerGeneratorService.AssignNewItemForBuyerCustomer(CurrentCustomer, GameManager.Instance.Game.Difficulty, GameManager.Instance.Game.Shop, GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());
                }
            }
        }
        else if(CurrentCustomer.Type == CustomerType.SELLER || CurrentCustomer.Type == CustomerType.PAWNER)
        {
            // A seller or pawner gets an item from fame, difficulty, the COMPETENCE and INSIGHT
            // skills and the encounter modifiers, but only if it has none yet.
            if (!CurrentCustomer.HasInventoryItem)
            {
                CustomerGeneratorService.AssignNewItemForSellerAndPawnerCustomer(CurrentCustomer, GameManager.Instance.Game.FameLevel, GameManager.Instance.Game.Difficulty, GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.INSIGHT),
                    isAuction: false, activeEncounterEffectItemPriceModifier: GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier(), activeEncounterEffectFakeModifier: GameManager.Instance.Game.GetActiveEncounterEffectFakeItemModifier());
            }
        }

        // Clicking the table item calls ReadyToLetsSee by name, which starts the scan phase.
        itemOnTable.GetComponent<ItemAssetButton>().SetButtonMethod(this, "ReadyToLetsSee");

        switch(CurrentCustomer.Type)
        {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                ShowOrHideItemOnTable();
                break;
            case CustomerType.BUYER:
                // A buyer shows a money tier for its estimated price instead of an item.
                itemOnTable.RenderMoneyTier(CurrentCustomer.EstimatedPrice);
                break;
            case CustomerType.ENCOUNTER:
                InvisibilizeItemOnTable();
                break;
            default:
                Debug.LogError("MainGameCanvas - ActivateFirstCustomer - does not know what to do with customerType " + CurrentCustomer.Type);
                break;
        }

        GetComponent<DialogueManager>().FirstSpeech();
    }

    private void NextCustomer()
    {
        // The counter-offer display and the table are cleared before the queue moves on, so the
        // next customer starts at an empty counter.
        counterOfferDisplay.CleanCounterOfferDisplay();
        InvisibilizeItemOnTable();

        if (goBackInQueue)
        {
            customerQueue.LaterCustomer();
        }
        else
        {
            customerQueue.DismissCustomer();
        }
    }

    private void LetsSee()
    {
        tabletCanvas.ShowScanItem(CurrentCustomer.InventoryItem, GetShowQuickEstimateButton(), ItemDescriptionType.FULL, CurrentCustomer.Type == CustomerType.PAWNER);
    }

    private bool GetShowQuickEstimateButton()
    {
        // Sellers and pawners may quick-estimate only before trading; buyers never can, and
        // encounters always can.
        switch (CurrentCustomer.Type)
        {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                return IsPreTradePhase;
            case CustomerType.BUYER:
                return false;
            case CustomerType.ENCOUNTER:
                return true;
            default:
                Debug.LogError("MainGameCanvas - GetShowQuickEstimate - does not know what to do with customerType " + CurrentCustomer.Type);
                return false;
        }
    }

    private void WannaTrade()
    {
        // From here on, clicking the table item opens the scan view directly instead of advancing
        // the phase.
        itemOnTable.GetComponent<ItemAssetButton>().SetButtonMethod(this, "ScanItem");

        GetComponent<DialogueManager>().WannaTradeSpeech(true);
    }

    private void InitializeTrade()
    {
        // The trade is built from the customer, the player's CHARISMA value and the difficulty;
        // its CustomerOffer is the opening offer shown and spoken below.
        trade = new Trade(CurrentCustomer, GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA), GameManager.Instance.Game.Difficulty);
        tradeDetails.Initialize(CurrentCustomer, trade.CustomerOffer);
        GetComponent<DialogueManager>().FirstTradeSpeech(trade.CustomerOffer);

        long maxCounterOfferValue;
        long minCounterOfferValue;
        switch (CurrentCustomer.Type)
        {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                // When buying, the floor is cash rounded by increment, and the cap is the
                // customer's offer limited by cash. Cash 500 and an offer of 800 give a cap of
                // 500. With no offer, the cap is the lower of the estimated price and cash.
                minCounterOfferValue = Utils.GetPriceRoundedByIncrement(GameManager.Instance.Game.Cash);
                if(trade.CustomerOffer > -1)
                {
                    maxCounterOfferValue = Utils.RoundToLong(Mathf.Min(trade.CustomerOffer, GameManager.Instance.Game.Cash));
                }
                else
                {
                    maxCounterOfferValue = Utils.RoundToLong(Mathf.Min(CurrentCustomer.InventoryItem.EstimatedPrice, GameManager.Instance.Game.Cash));
                }
                break;
            case CustomerType.BUYER:
                // When selling, the floor is -1. The cap is the customer's offer, else the
                // estimated price when known, else what the shop paid.
                minCounterOfferValue = -1;
                if (trade.CustomerOffer > -1)
                {
                    maxCounterOfferValue = trade.CustomerOffer;
                }
                else
                {
                    if (CurrentCustomer.InventoryItem.IsPriceEstimated)
                    {
                        maxCounterOfferValue = CurrentCustomer.InventoryItem.EstimatedPrice;
                    }
                    else
                    {
                        maxCounterOfferValue = CurrentCustomer.InventoryItem.Paid;
                    }
                }
                break;
            default:
                Debug.LogError("MainGameCanvas - InitializeTrade does not know what to do with customerType " + CurrentCustomer.Type);
                minCounterOfferValue = -1;
                maxCounterOfferValue = -1;
                break;
        }

        counterOfferDisplay.Inizialize(CurrentCustomer.Type, maxCounterOfferValue, minCounterOfferValue);
    }

    private void EndTrade()
    {
        // A failed trade plays the failure sound and dismisses the customer instead of requeuing
        // them.
        if (!tradeWasADeal)
        {
            SoundManager.Instance.PlayEndTradeFailureSound();
            ReadyToNextCustomer(false);
            return;
        }

        switch (CurrentCustomer.Type)
        {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                // Buying an item already identified as fake changes reputation before the
                // purchase.
                if (CurrentCustomer.InventoryItem.IdentifiedAsFake)
                {
                    GameManager.Instance.Game.Player.ChangeReputation(ReputationLevelMethods.REP_CHANGE_BUY_FAKE_RECOGNIZED);
                }

                if (CurrentCustomer.Type == CustomerType.PAWNER)
                {
                    // A pawn records the agreed offer with the customer's estimated price; a plain
                    // seller is a Buy at the agreed offer.
                    GameManager.Instance.Game.PawnStarted(CurrentCustomer.InventoryItem, trade.CustomerOffer, CurrentCustomer.EstimatedPrice);
                }
                else
                {
                    GameManager.Instance.Game.Buy(CurrentCustomer.InventoryItem, trade.CustomerOffer);
                }
                break;

            case CustomerType.BUYER:
                if (CurrentCustomer.InventoryItem.Item.Fake)
                {
                    // Selling a fake changes reputation by one of two amounts, chosen by whether
                    // the item was identified as fake.
                    GameManager.Instance.Game.Player.ChangeReputation(CurrentCustomer.InventoryItem.IdentifiedAsFake ? ReputationLevelMethods.REP_CHANGE_SELL_FAKE_NOT_RECOGNIZED_BY_CUSTOMER : ReputationLevelMethods.REP_CHANGE_SELL_FAKE_NOT_RECOGNIZED);
                }

                GameManager.Instance.Game.Sell(CurrentCustomer.InventoryItem, trade.CustomerOffer);
                break;
            default:
                Debug.LogError("MainGameCanvas - EndTrade does not know what to do with customerType " + CurrentCustomer.Type);
                break;
        }

        SoundManager.Instance.PlayEndTradeSuccessSound();
        AllWindowsCanvas.Instance.ShowEndTradeWindow(this, CurrentCustomer, trade.CustomerOffer);
    }

    private void EndTradeByCustomer()
    {
        // If no fake was recognized, only the closing speech plays; otherwise the item is marked
        // as identified fake before the fake speech.
        if (!fakeItemRecoginzedByCustomer)
        {
            GetComponent<DialogueManager>().JustBeforeEndTradeByCustomerSpeech();
            return;
        }

        if (!CurrentCustomer.InventoryItem.IdentifiedAsFake)
        {
            CurrentCustomer.InventoryItem.IdentifiedAsFake = true;
        }

        GetComponent<DialogueManager>().ItemRecognizedAsFakeSpeech();
    }

    public void ScanItem()
    {
        tabletCanvas.ShowScanItem(CurrentCustomer.InventoryItem, GetShowQuickEstimateButton(), ItemDescriptionType.FULL, CurrentCustomer.Type == CustomerType.PAWNER);
    }

    public void ScanCustomer()
    {
        tabletCanvas.ShowScanCustomer(CurrentCustomer);
    }

    public void NoDealButton()
    {
        SoundManager.Instance.PlayShopTableButtonSound(GameManager.Instance.Game.Shop.BaseShop.District);
        ReadyToEndTrade(false);
    }

    /// <summary>
    /// Checks run in a fixed order. A seller or pawner without enough cash is stopped first, then
    /// an unreasonable offer is warned about. An offer equal to the customer's closes the deal.
    /// Only then does the counter-offer go to the trade.
    /// </summary>
    public void DealButton(bool performBadOfferCheck = true)
    {
        SoundManager.Instance.PlayShopTableButtonSound(GameManager.Instance.Game.Shop.BaseShop.District);

        switch (CurrentCustomer.Type)
        {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                // A counter-offer above current cash is refused with a warning, and nothing else
                // changes.
                if (GameManager.Instance.Game.Cash < counterOfferDisplay.CounterOffer)
                {
                    AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), TextService.InsufficientSomething(TextService.Cash()));
                    return;
                }
                break;
        }

        // The warning's confirm button calls BadOfferConfirmationWindowButton by name, which
        // reruns this method with the check off.
        if (performBadOfferCheck && IsBadOffer(counterOfferDisplay.CounterOffer, GetBadOfferCheckValue()))
        {
            AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this, TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), TextService.BadOfferCheckDescription(counterOfferDisplay.CounterOffer), "BadOfferConfirmationWindowButton");
            return;
        }

        // Countering with exactly the customer's offer closes the deal without another round.
        if (counterOfferDisplay.CounterOffer == trade.CustomerOffer)
        {
            ReadyToEndTrade(true);
            return;
        }

        tradeDetails.UpdateCurrentOffer(counterOfferDisplay.CounterOffer);
        trade.CounterOffer(counterOfferDisplay.CounterOffer);

        // Results are checked in this order, so a deal beats fake recognition and fake recognition
        // beats a plain refusal.
        if (trade.Deal)
        {
            ReadyToEndTradeByCustomer(true);
            return;
        }
        if (trade.IdentifiedAsFake)
        {
            ReadyToEndTradeByCustomer(false, fakeItemRecognized: true);
            return;
        }
        if (trade.NoDeal)
        {
            ReadyToEndTradeByCustomer(false);
            return;
        }

        // A last call triggers the last-call state and stops highlighting every counter button
        // except Deal and Nope before the customer counters.
        if (trade.LastCall)
        {
            ReadyToLastCall();
        }
        CounterOfferByCustomer();
    }

    private void BadOfferConfirmationWindowButton()
    {
        DealButton(performBadOfferCheck: false);
    }

    private void CounterOfferByCustomer()
    {
        GetComponent<DialogueManager>().CounterOfferSpeech(trade.CustomerOffer, counterOfferDisplay.CounterOffer, trade.WtfAreUKiddingMe, trade.LastCall);
        tradeDetails.UpdateCurrentOffer(trade.CustomerOffer);

        if (trade.LastCall)
        {
            // On a last call, the player's offer display is preset to the customer's final offer.
            UpdatePlayerOfferValue(trade.CustomerOffer);
        }
    }

    public void UpdatePlayerOfferValue(long offer)
    {
        counterOfferDisplay.SetOfferValue(offer);
    }

    private long GetBadOfferCheckValue()
    {
        // The reference price is the customer's positive offer, else the estimated price, else a
        // positive paid amount. Without one it is -1, which turns the check off. An offer of 0
        // falls through here, though InitializeTrade counts it as an offer.
        if(trade.CustomerOffer > 0)
        {
            return trade.CustomerOffer;
        }

        if (CurrentCustomer.InventoryItem.IsPriceEstimated)
        {
            return CurrentCustomer.InventoryItem.EstimatedPrice;
        }

        if (CurrentCustomer.InventoryItem.Paid > 0)
        {
            return CurrentCustomer.InventoryItem.Paid;
        }

        return -1;
    }

    private bool IsBadOffer(long counterOffer, long checkValue)
    {
        // A zero counter-offer is always flagged. Otherwise a seller or pawner is flagged for
        // paying above the reference and a buyer for asking below it; a buyer offering 300 and a
        // counter of 250 shows the warning.
        if(counterOffer == 0)
        {
            return true;
        }

        if (checkValue < 0)
        {
            return false;
        }

        switch (CurrentCustomer.Type)
        {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                return counterOffer > checkValue;
            case CustomerType.BUYER:
                return counterOffer < checkValue;
            default:
                Debug.LogError("CustomerType " + CurrentCustomer.Type + " not handled!");
                return false;
        }
    }

    public void FakeRecognizedByPlayer()
    {
        // Re-estimates the customer's price and replaces the trade, so the haggle restarts with a
        // new opening offer.
        CustomerGeneratorService.AssignEstimatedPriceOnCustomer(CurrentCustomer, GameManager.Instance.Game.Difficulty, GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());
        trade = new Trade(CurrentCustomer, GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA), GameManager.Instance.Game.Difficulty);

        GetComponent<DialogueManager>().ItsAFakeButLetsDealAnywaySpeech();
    }

    private void InvisibilizeItemOnTable()
    {
        // An empty method name leaves the hidden item with no click action.
        itemOnTable.GetComponent<ItemAssetButton>().SetButtonMethod(this, "");
        itemOnTable.Invisibilize();
    }

    public void ShowOrHideItemOnTable(bool setScanButton = false)
    {
        if (CurrentCustomer.HasInventoryItem)
        {
            itemOnTable.Initialize(CurrentCustomer.InventoryItem.Item, true, false);
            if (setScanButton)
            {
                itemOnTable.GetComponent<ItemAssetButton>().SetButtonMethod(this, "ScanItem");
            }
        }
        else
        {
            InvisibilizeItemOnTable();
        }
    }

    public bool IsTabletClosed()
    {
        return !tabletCanvas.isTabletOpened;
    }
}
