/*
 * Runs the customer speech balloon. Each speech method sets text on customerBaloon and adds choice
 * buttons, each tagged with the name of a DM_ handler. Picking a button runs that handler, which
 * then does one of three things: hands control to mainGameCanvas, shows a result window, or moves
 * an encounter to its next dialogue. Encounter customers move through dialogues looked up by id.
 * FirstSpeech shows the first dialogue, DM_ParseEcnounterChoice resolves each pick, and
 * ExecuteActionAfterResolveEffect continues after a result window. A coroutine started in OnEnable
 * lets keys 1–4 press the visible buttons when no window or tablet is open. A final encounter
 * choice sets a flag, so the next FirstSpeech saves the game before it shows anything.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Localization;
using System.Collections.Generic;

public class DialogueManager : MonoBehaviour
{
    /// <summary>
    /// Every speech text and choice button in this class goes through this balloon.
    /// </summary>
    [SerializeField]
    private CustomerBaloon customerBaloon;

    /// <summary>
    /// Both canvas references are read in Awake. They need a MainGameCanvas on the same GameObject,
    /// or the TabletCanvas read would throw.
    /// </summary>
    private MainGameCanvas mainGameCanvas;
    private TabletCanvas tabletCanvas;

    /// <summary>
    /// Set when a final encounter choice resolves. FirstSpeech reads it, saves, and clears it, so
    /// exactly one save happens before the following customer's first speech.
    /// </summary>
    private bool saveOnNextCustomer;

    /// <summary>
    /// Handle to the running key watcher, kept so OnDisable and OnDestroy can stop it. It is null
    /// while no watcher is running.
    /// </summary>
    private Coroutine dialogueChoiceKeyWatcher;

    /// <summary>
    /// Holds the choice that is waiting for the player to pick an item on the tablet. Only
    /// DM_ParseEcnounterChoice sets it, and nothing here clears it.
    /// </summary>
    private EncounterChoice currentEncounterChoice;
    public EncounterChoice CurrentEncounterChoice { get { return currentEncounterChoice; } }

    private void Awake()
    {
        mainGameCanvas = GetComponent<MainGameCanvas>();
        tabletCanvas = mainGameCanvas.TabletCanvas;
    }

    #region Methods

    public void ResetSpeech()
    {
        customerBaloon.ResetSpeech();
    }

    /// <summary>
    /// Builds the opening balloon for the current customer. A pending save runs first, so the saved
    /// state sits between two customers.
    /// </summary>
    public void FirstSpeech()
    {
        if (saveOnNextCustomer)
        {
            GameManager.Instance.SaveGame();
            saveOnNextCustomer = false;
        }

        Customer customer = mainGameCanvas.CurrentCustomer;

        if (customer.Type != CustomerType.ENCOUNTER)
        {
            // Ordinary customers get a generated greeting and fixed buttons. Each button's second
            // argument is the name of a DM_ method below as a string, so renaming a handler means
            // changing these strings too.
            customerBaloon.Initialize(customer.Type, TextService.PresentationSpeech(customer.Generality.GetFullName(), customer.Type), customer.GetNameForBaloonLabel());
            customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("dialogueChoiceLetsSee"), "DM_LetsSee");
            customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("dialogueChoiceNotInterested"), "DM_NotInterested");

            // With only one customer in the queue, "Later" is not offered.
            if (GameManager.Instance.Game.Customers.Count > 1)
            {
                customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("dialogueChoiceLater"), "DM_Later");
            }
        }
        else
        {
            // Encounters take their text and buttons from the encounter's first dialogue instead
            // of the fixed buttons.
            MusicManager.Instance.EncounterHasStarted(customer.Encounter.Character);
            customerBaloon.Initialize(customer.Type, customer.Encounter.FirstDialogue.Description, customer.GetNameForBaloonLabel());
            CreateEncounterDialogueChoiceButtons(customer.Encounter.FirstDialogue.ChoiceList);
        }
    }

    /// <summary>
    /// Looks up the dialogue by id in the current encounter. If no dialogue has that id, Find
    /// returns null and the next line would throw.
    /// </summary>
    private void NextEncounterDialogueSpeech(int dialogueID)
    {
        EncounterDialogue encounterDialogue = mainGameCanvas.CurrentCustomer.Encounter.DialogueList.Find(x => x.Id == dialogueID);
        customerBaloon.UpdateSpeech(encounterDialogue.Description);
        CreateEncounterDialogueChoiceButtons(encounterDialogue.ChoiceList);
    }

    /// <summary>
    /// Orders the encounter buttons. Choices that are not special, or whose condition holds, come
    /// first in list order. Special choices whose condition fails are still shown, but at the end.
    /// For example, [A special and failing, B normal, C special and passing] gives buttons B, C, A.
    /// Every button uses the same handler and carries its choice.
    /// </summary>
    private void CreateEncounterDialogueChoiceButtons(List<EncounterChoice> choiceList)
    {
        List<EncounterChoice> secretChoices = new List<EncounterChoice>();

        foreach (EncounterChoice choice in choiceList)
        {
            bool isSpecial = ConditionMethods.IsSpecial(choice.ConditionKey);
            bool isValid = ConditionMethods.IsValid(choice.ConditionKey, choice.ConditionValue, GameManager.Instance.Game);

            if (!isSpecial || isValid)
            {
                customerBaloon.CreateDialogueChoiceButton(choice.GetDescription(GameManager.Instance.Game), "DM_ParseEcnounterChoice", choice);
            }
            else
            {
                secretChoices.Add(choice);
            }
        }

        foreach (EncounterChoice choice in secretChoices)
        {
            customerBaloon.CreateDialogueChoiceButton(choice.GetDescription(GameManager.Instance.Game), "DM_ParseEcnounterChoice", choice);
        }
    }

    /// <summary>
    /// The Continue button reuses DM_NotInterested, so it moves on to the next customer.
    /// </summary>
    public void AlreadySoldSpeech()
    {
        customerBaloon.Initialize(mainGameCanvas.CurrentCustomer.Type, TextService.AlreadySold(), mainGameCanvas.CurrentCustomer.GetNameForBaloonLabel());
        customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("continue"), "DM_NotInterested");
    }

    /// <summary>
    /// showLetsDeal is false only when DM_LetsDeal rejects a deal, so the rebuilt buttons leave out
    /// the option that just failed.
    /// </summary>
    public void WannaTradeSpeech(bool showLetsDeal = true)
    {
        customerBaloon.UpdateSpeech(TextService.WhatDoYouThink());
        CustomerType customerType = mainGameCanvas.CurrentCustomer.Type;

        // When a seller's or pawner's item is known to be fake, the normal deal buttons are
        // replaced by the two fake-item replies.
        if ((customerType == CustomerType.SELLER || customerType == CustomerType.PAWNER) && mainGameCanvas.CurrentCustomer.InventoryItem.IdentifiedAsFake)
        {
            customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("dialogueChoiceThisIsFake"), "DM_FakeRecognizedByPlayer");
            customerBaloon.CreateDialogueChoiceButton(TextService.ItsFakeICallPolice(), "DM_EndTradeByFakeRecognizedByPlayer");
        }
        else
        {
            if (showLetsDeal)
            {
                customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("dialogueChoiceLetsDeal"), "DM_LetsDeal");
            }
            customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("dialogueChoiceNotInterested"), "DM_NotInterested");

            if (GameManager.Instance.Game.Customers.Count > 1)
            {
                customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("dialogueChoiceLater"), "DM_Later");
            }
        }
    }

    /// <summary>
    /// An offer of -1 means the customer has no price yet and asks for the player's price. Any
    /// other value is quoted as the customer's first price.
    /// </summary>
    public void FirstTradeSpeech(long offer)
    {
        customerBaloon.UpdateSpeech(offer == -1L ? TextService.WhatsYourPrice() : TextService.MyFirstPriceIs(offer));
    }

    /// <summary>
    /// activateWtf shapes the counter-offer text and is also handed to the balloon. A last call
    /// adds the brainwash option.
    /// </summary>
    public void CounterOfferSpeech(long customerOffer, long playerOffer, bool activateWtf, bool isLastCall)
    {
        customerBaloon.UpdateSpeech(TextService.MyCounterOfferIs(customerOffer, playerOffer, activateWtf, isLastCall), activateWtf);
        if (isLastCall)
        {
            AddBrainwashButton();
        }
    }

    public void ItemRecognizedAsFakeSpeech()
    {
        customerBaloon.UpdateSpeech(TextService.IdentifiedAsFakeByCustomer());
        customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("continue"), "DM_EndTradeByFakeRecognized");
        AddBrainwashButton();
    }

    public void ItsAFakeButLetsDealAnywaySpeech()
    {
        customerBaloon.UpdateSpeech(TextService.IdentifiedAsFakeByPlayer());
        customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("dialogueChoiceLetsDeal"), "DM_LetsDeal");
        customerBaloon.CreateDialogueChoiceButton(TextService.ItsFakeICallPolice(), "DM_EndTradeByFakeRecognizedByPlayer");
    }

    /// <summary>
    /// First step of a two-step ending. Its Continue button leads to EndTradeByCustomerSpeech,
    /// which picks deal or no-deal text from TradeWasADeal.
    /// </summary>
    public void JustBeforeEndTradeByCustomerSpeech()
    {
        customerBaloon.UpdateSpeech(TextService.BeforeEndTradeByCustomerSpeech());
        customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("continue"), "DM_ResolveEndTradeByCustomer");
    }

    private void EndTradeByCustomerSpeech()
    {
        customerBaloon.UpdateSpeech(mainGameCanvas.TradeWasADeal ? TextService.DealSpeech() : TextService.NoDealSpeech());
        customerBaloon.CreateDialogueChoiceButton(LocalizationManager.Instance.GetTextByKey("continue"), "DM_EndTrade");
        AddBrainwashButton();
    }

    /// <summary>
    /// Adds the brainwash button each time this runs. The CHARGE_BRAINWASHER condition is checked
    /// with "1", matching the single charge DM_Brainwash consumes, and the result goes to the
    /// balloon along with the button.
    /// </summary>
    private void AddBrainwashButton()
    {
        customerBaloon.CreateDialogueChoiceButton(TextService.BrainwashButtonLabel(GameManager.Instance.Game), "DM_Brainwash", null, true, ConditionMethods.IsValid(Condition.CHARGE_BRAINWASHER, "1", GameManager.Instance.Game));
    }

    #endregion

    #region Choices

    private void DM_LetsSee()
    {
        mainGameCanvas.ReadyToLetsSee();
    }

    /// <summary>
    /// DM_Later passes true to ReadyToNextCustomer, while CallNextCustomer passes false.
    /// </summary>
    private void DM_Later()
    {
        mainGameCanvas.ReadyToNextCustomer(true);
    }

    private void DM_NotInterested()
    {
        CallNextCustomer();
    }

    /// <summary>
    /// Players buy from sellers and pawners, so for those two types the handler checks cash first
    /// and then inventory space. If both fail, only the cash warning appears. After a warning, the
    /// trade buttons are rebuilt without "Let's deal". Other customer types go straight to trading.
    /// </summary>
    private void DM_LetsDeal()
    {
        CustomerType customerType = mainGameCanvas.CurrentCustomer.Type;

        if (customerType == CustomerType.SELLER || customerType == CustomerType.PAWNER)
        {
            if (!GameManager.Instance.Game.IsCashPositive)
            {
                AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), TextService.InsufficientSomething(TextService.Cash()));
                WannaTradeSpeech(false);
                return;
            }
            else if (GameManager.Instance.Game.Shop.IsInventoryFull)
            {
                AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), TextService.InsufficientSomething(TextService.InventorySlots()));
                WannaTradeSpeech(false);
                return;
            }
        }

        mainGameCanvas.ReadyToTrade();
    }

    /// <summary>
    /// The charge is consumed before the canvas switches state.
    /// </summary>
    private void DM_Brainwash()
    {
        SoundManager.Instance.PlayBrainwashSound();
        GameManager.Instance.Game.ConsumeBrainwashCharge(1);
        mainGameCanvas.ReadyToBrainwash();
    }

    /// <summary>
    /// Applies the reputation change and shows the result window with true and -1. These are the
    /// same two values a final encounter choice passes when it has no next dialogue.
    /// </summary>
    private void DM_EndTradeByFakeRecognized()
    {
        string eventDescription = GameManager.Instance.Game.ResolveEffect(Effect.REPUTATION, ReputationLevelMethods.REP_CHANGE_SELL_FAKE_RECOGNIZED_BY_CUSTOMER.ToString(), 0);
        AllWindowsCanvas.Instance.ShowResolveEffectWindow(this, eventDescription, true, -1);
        SoundManager.Instance.PlayEndTradeFailureSound();
    }

    private void DM_EndTrade()
    {
        mainGameCanvas.ReadyToEndTrade();
    }

    private void DM_ResolveEndTradeByCustomer()
    {
        EndTradeByCustomerSpeech();
    }

    private void DM_FakeRecognizedByPlayer()
    {
        mainGameCanvas.FakeRecognizedByPlayer();
    }

    /// <summary>
    /// Same flow as DM_EndTradeByFakeRecognized, but with the call-police reputation change and
    /// sound.
    /// </summary>
    private void DM_EndTradeByFakeRecognizedByPlayer()
    {
        string eventDescription = GameManager.Instance.Game.ResolveEffect(Effect.REPUTATION, ReputationLevelMethods.REP_CHANGE_BUY_FAKE_CALL_POLICE.ToString(), 0);
        AllWindowsCanvas.Instance.ShowResolveEffectWindow(this, eventDescription, true, -1);
        SoundManager.Instance.PlayCallPoliceSound();
    }

    /// <summary>
    /// The item check runs only while the current customer has no inventory item. Once an item is
    /// attached, the same choice goes straight to resolution. If any effect needs an item, a
    /// non-null list (even an empty one) parks the choice in currentEncounterChoice, opens the
    /// tablet picker, and returns without resolving.
    /// </summary>
    public void DM_ParseEcnounterChoice(EncounterChoice choice)
    {
        if (!mainGameCanvas.CurrentCustomer.HasInventoryItem)
        {
            List<InventoryItem> availableItems = DoesChoiceRequireChooseItem(choice);
            if (availableItems != null)
            {
                currentEncounterChoice = choice;
                tabletCanvas.ShowChooseItemForEncounter(availableItems);
                return;
            }
        }

        // A null or empty description skips the result window and shows the next dialogue at once.
        // Otherwise the window gets IsFinal and the next dialogue id, matching the two arguments
        // of ExecuteActionAfterResolveEffect.
        string eventDescription = GameManager.Instance.Game.ResolveEncounterChoice(choice, mainGameCanvas.CurrentCustomer.Encounter);

        if (!string.IsNullOrEmpty(eventDescription))
        {
            AllWindowsCanvas.Instance.ShowResolveEffectWindow(this, eventDescription, choice.IsFinal, choice.NextEncounterDialogueId);
            SoundManager.Instance.PlayEncounterEffectSound();
        }
        else
        {
            NextEncounterDialogueSpeech(choice.NextEncounterDialogueId);
        }

        // Runs in both branches, including while a result window is still open.
        mainGameCanvas.ShowOrHideItemOnTable(true);

        // Final-choice bookkeeping also runs before the result window is closed. It flags the next
        // save, returns the music to the shop's district, and counts the encounter as completed.
        if (choice.IsFinal)
        {
            saveOnNextCustomer = true;
            MusicManager.Instance.SpecialMomentHasEnded(GameManager.Instance.Game.Shop.BaseShop.District);
            GameManager.Instance.Game.GameStats.EncounterCompleted();
        }
    }

    /// <summary>
    /// When callNextCustomer is true, nextDialogueId is ignored. For example, (false, 5) shows
    /// dialogue 5 of the current encounter, while (true, -1) moves to the next customer.
    /// </summary>
    public void ExecuteActionAfterResolveEffect(bool callNextCustomer, int nextDialogueId)
    {
        if (callNextCustomer)
        {
            CallNextCustomer();
        }
        else
        {
            NextEncounterDialogueSpeech(nextDialogueId);
        }
    }

    #endregion

    #region DialogueChoice1KeyWatcher

    /// <summary>
    /// Each frame, WaitUntil re-checks four things: no window is open, the tablet is closed, a
    /// choice key is down, and the balloon animator is in a choosing state. If several keys are
    /// down, the lowest number wins.
    /// </summary>
    private IEnumerator DialogueChoice1KeyWatcher()
    {
        while (true)
        {
            yield return new WaitUntil(() => AllWindowsCanvas.Instance.AreAllWindowsClosed && mainGameCanvas.IsTabletClosed() && IsDialogueChoiceKeyPressed() && AreDialogueChoiceAvailable());
            
            if (ControlsService.GetDialogueChoiceButton1Pressed())
            {
                PressButton(1);
            }
            else if (ControlsService.GetDialogueChoiceButton2Pressed())
            {
                PressButton(2);
            }
            else if (ControlsService.GetDialogueChoiceButton3Pressed())
            {
                PressButton(3);
            }
            else if (ControlsService.GetDialogueChoiceButton4Pressed())
            {
                PressButton(4);
            }

            // Moves on one frame before waiting again, so a key is handled at most once per frame.
            yield return null;
        }
    }

    /// <summary>
    /// Each enable starts a fresh watcher. OnDisable stops it, so two watchers do not run together.
    /// </summary>
    private void OnEnable()
    {
        dialogueChoiceKeyWatcher = StartCoroutine(DialogueChoice1KeyWatcher());
    }

    private void OnDisable()
    {
        StopDialogueChoiceKeyWatcher();
    }

    private void OnDestroy()
    {
        StopDialogueChoiceKeyWatcher();
    }

    private void StopDialogueChoiceKeyWatcher()
    {
        if (dialogueChoiceKeyWatcher != null)
        {
            StopCoroutine(dialogueChoiceKeyWatcher);
            dialogueChoiceKeyWatcher = null;
        }
    }

    /// <summary>
    /// Choices count as available only when animator layer 0 is in one of these four named states.
    /// This needs an Animator on the same GameObject.
    /// </summary>
    private bool AreDialogueChoiceAvailable()
    {
        return GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Speech") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("WhatUDo") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EndTradeByCustomer") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LastCall");
    }

    private bool IsDialogueChoiceKeyPressed()
    {
        return ControlsService.GetDialogueChoiceButton1Pressed() || ControlsService.GetDialogueChoiceButton2Pressed() || ControlsService.GetDialogueChoiceButton3Pressed() || ControlsService.GetDialogueChoiceButton4Pressed();
    }

    /// <summary>
    /// buttonNumber is 1-based and maps to the balloon's ChoiceButton children in hierarchy order.
    /// For example, with three buttons, key 2 presses index 1 and key 4 fails the count check.
    /// Non-interactable buttons are ignored.
    /// </summary>
    private void PressButton(int buttonNumber)
    {
        ChoiceButton[] allButtons = customerBaloon.DialogueChoiceButtonsBlock.GetComponentsInChildren<ChoiceButton>();
        
        if (buttonNumber <= allButtons.Count() && allButtons[buttonNumber - 1].GetComponent<Button>().interactable)
        {
            allButtons[buttonNumber - 1].ButtonPressed();
        }
    }

    private void CallNextCustomer()
    {
        mainGameCanvas.ReadyToNextCustomer(false);
    }

    #endregion

    /// <summary>
    /// Returns the choosable items for the first effect that needs an item, and ignores any later
    /// effects. Returns null when no effect needs one, which DM_ParseEcnounterChoice takes to mean
    /// "resolve now".
    /// </summary>
    private List<InventoryItem> DoesChoiceRequireChooseItem(EncounterChoice choice)
    {
        foreach (EncounterEffect effect in choice.EffectList)
        {
            if (EffectMethods.RequiresChooseItem(effect.Key))
            {
                return GameManager.Instance.Game.Shop.GetChoosableItemsForEncounterEffect(effect.Key, effect.Value);
            }
        }

        return null;
    }
}
