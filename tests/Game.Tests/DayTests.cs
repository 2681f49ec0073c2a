// The day loop (B3, B4, D1-D20): a new game through character creation, Continue, and days played
// through MainGameCanvas, DialogueManager's choice keys and the windows, as a player plays them.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

public class DayTests
{
    /// <summary>
    /// The expression body reads GameManager.Instance on every use, so GM sees whichever instance
    /// is current at each call.
    /// </summary>
    private static GameManager GM => GameManager.Instance;

    /// <summary>The labels of the choice buttons in the customer's balloon, in key order.</summary>
    private static string[] Choices(GameSession s) =>
        s.Find<CustomerBaloon>().DialogueChoiceButtonsBlock.GetComponentsInChildren<ChoiceButton>()
            .Select(b => Field<TMPro.TextMeshProUGUI>(b, "label").text).ToArray();

    /// <summary>
    /// The text of the balloon's speech field. It is used to check that a resumed customer's speech
    /// contains his name.
    /// </summary>
    private static string Speech(GameSession s) => Field<TMPro.TextMeshProUGUI>(s.Find<CustomerBaloon>(), "speech").text;

    /// <summary>Puts that customer next in the queue and sends the one at the counter away ("Not interested").</summary>
    private static Customer CallNext(GameSession s, Customer customer)
    {
        // Index 1 is right behind the customer at the counter. Sending that one away with Alpha2
        // brings this one forward, and the Same check fails if any other customer came up.
        GM.Game.Customers.Insert(1, customer);
        s.Do("key Alpha2\nwait 1");
        Assert.Same(customer, s.Find<MainGameCanvas>().CurrentCustomer);
        return customer;
    }

    private static Customer Regular(CustomerType type) =>
        CustomerGeneratorService.GenerateNewCustomer(GM.Game.FameLevel, GM.Game.Difficulty, GM.Game.Shop, 1, false, type);

    /// <summary>Let's see (the tablet scans the item) → close the scan → Let's deal → offers until the customer's price is met; ends at the end-trade window.</summary>
    private static void HaggleToADeal(GameSession s)
    {
        // Alpha1 is "Let's see" and opens the scan. After the tablet is closed, the same key picks
        // "Let's deal" and enters the Trade state.
        s.Do("key Alpha1");
        Assert.True(s.In<TabletCanvas>("ScanItem"));
        Assert.Contains(s.Find<MainGameCanvas>().CurrentCustomer.InventoryItem.Item.BaseItem.Name, s.Screen());
        s.Do("click TabletCanvas.CloseTablet\nkey Alpha1");
        Assert.True(s.In<MainGameCanvas>("Trade"));
        MainGameCanvas counter = s.Find<MainGameCanvas>();
        // At most ten rounds are played. Each round types the customer's asked price, or his
        // EstimatedPrice while he has asked nothing (CustomerOffer 0): asked 0 with an estimate of
        // 300 types 300, and asked 350 types 350. A confirmation window is accepted with button1,
        // and the loop ends once the state is neither Trade nor LastCall.
        for (int i = 0; i < 10 && (s.In<MainGameCanvas>("Trade") || s.In<MainGameCanvas>("LastCall")); i++)
        {
            long asked = Field<Trade>(counter, "trade").CustomerOffer;
            s.Do("type CounterOfferDisplay.inputField " + (asked > 0 ? asked : counter.CurrentCustomer.EstimatedPrice) + "\nclick CounterOfferDisplay.dealButton");
            if (s.In<AllWindowsCanvas>("GenericWindow"))
                s.Do("click GenericWindow.button1");
        }
        // When the customer ends the trade himself, Alpha1 steps through his lines until the
        // end-trade window opens.
        while (s.In<MainGameCanvas>("EndTradeByCustomer"))
            s.Do("key Alpha1");
        Assert.True(s.In<AllWindowsCanvas>("EndTradeWindow"));
    }

    /// <summary>
    /// Sends every customer away ("Not interested"; an encounter gets its first choice that can be
    /// taken) until the shop closes and the end-of-day statistics show.
    /// </summary>
    private static void CloseTheShop(GameSession s)
    {
        // At most 60 steps are taken. The loop stops as soon as the phase leaves MainGame.
        for (int i = 0; i < 60 && GM.Game.GamePhase == GamePhase.MainGame; i++)
        {
            // An open effect window is closed before any key is sent.
            if (s.In<AllWindowsCanvas>("ResolveEffectWindow"))
                s.Do("click ResolveEffectWindow.CloseWindowButton\nwait 1");
            else if (GM.Game.HasFirstCustomer && s.Find<MainGameCanvas>().CurrentCustomer.Type == CustomerType.ENCOUNTER)
            {
                var buttons = s.Find<CustomerBaloon>().DialogueChoiceButtonsBlock.GetComponentsInChildren<ChoiceButton>().ToList();
                // FindIndex gives the 0-based position of the first interactable choice, and the
                // key is Alpha plus one more than that. For example, position 1 sends Alpha2.
                s.Do("key Alpha" + (1 + buttons.FindIndex(b => b.GetComponent<UnityEngine.UI.Button>().interactable)) + "\nwait 1");
            }
            else
                s.Do("key Alpha2\nwait 1");
        }
        // One more second passes after the phase change before the end-of-day statistics are
        // expected.
        s.Wait(1);
        Assert.True(s.In<TabletCanvas>("EndDayStatistics"));
    }

    [Fact]
    public void NewGameNeedsANameThenStartsOnDayOne()
    {
        using var s = new GameSession();
        // Starting without a typed name must show the warning and create no MainGameDirector.
        s.Do("click MainMenuCanvas.startGameButton\nclick SaveSlotWindow._newGameButton\nclick CharacterCreationCanvas.StartButton");
        Assert.Contains("Please enter a name.", s.Screen());
        Assert.Null(s.Find<MainGameDirector>());
        // The warning covers the screen under it until it is closed.
        Assert.Throws<System.ArgumentException>(() => s.Do("click CharCreationDynamicCanvas.BackButton"));

        // button1 closes the warning. After the name is typed, two seconds are enough to reach day
        // one in StartDay, with the difficulty's starting money and the first save slot's file
        // written.
        s.Do("click GenericWindow.button1\ntype CharacterCreationCanvas.characterName Bob\nclick CharacterCreationCanvas.StartButton\nwait 2");
        Assert.NotNull(s.Find<MainGameDirector>());
        Assert.Equal(("Bob", 1, GamePhase.StartDay), (GM.Game.Player.Nickname, GM.Game.Day, GM.Game.GamePhase));
        Assert.Equal(DifficultyLevelMethods.GetStartingMoney(GM.Game.Difficulty), GM.Game.Cash);
        Assert.True(File.Exists(Path.Combine(s.DataPath, "savegame1.dat")));
        Assert.Contains("looking for work", s.Screen());
    }

    [Fact]
    public void BackFromCharacterCreationReopensTheSlotPicker()
    {
        using var s = new GameSession();
        // The slot picker is not open on the main menu, so its new-game button is not listed until
        // startGameButton is clicked.
        Assert.DoesNotContain("_newGameButton", s.Screen());
        s.Do("click MainMenuCanvas.startGameButton\nclick SaveSlotWindow._newGameButton");
        Assert.NotNull(s.Find<CharacterCreationCanvas>());
        s.Do("click CharCreationDynamicCanvas.BackButton\nwait 1");
        Assert.Null(s.Find<CharacterCreationCanvas>());
        // Back closes character creation and shows the slot picker again, listed as
        // SaveSlotWindow[0].
        Assert.Contains("[button SaveSlotWindow[0]._newGameButton]", s.Screen());
    }

    [Fact]
    public void CheatNicknameIdkfaGivesCashShopAndSkills()
    {
        // The nickname alone must give these values in a new game: ten million cash, base shop 11,
        // luck 7 and at least one fake in stock.
        using var s = new GameSession().NewGame("idkfa");
        Assert.Equal(10000000, GM.Game.Cash);
        Assert.Equal(11, GM.Game.Shop.BaseShop.Id);
        Assert.Equal(7, GM.Game.Player.GetSkillValue(PlayerSkill.LUCK));
        Assert.Contains(GM.Game.Shop.Inventory, i => i.Item.Fake);
    }

    [Fact]
    public void ContinueResumesAtTheSavedPhase()
    {
        using var s = new GameSession().NewGame();
        // Options, main menu, then Continue (_startGameButton) reloads the save. The same round
        // trip is made at StartDay, during MainGame and at EndDay.
        s.Do("click TabletCanvas.OptionsButton\nclick OptionsWindow.MainMenuButton\nwait 1\nclick MainMenuCanvas.startGameButton\nclick SaveSlotWindow._startGameButton\nwait 2");
        Assert.Equal((1, GamePhase.StartDay), (GM.Game.Day, GM.Game.GamePhase));
        Assert.True(s.In<MainGameDirector>("StartDay"));

        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        string first = s.Find<MainGameCanvas>().CurrentCustomer.Generality.GetFullName();
        int queue = GM.Game.Customers.Count;
        s.Do("click TabletCanvas.OptionsButton\nclick OptionsWindow.MainMenuButton\nwait 1\nclick MainMenuCanvas.startGameButton\nclick SaveSlotWindow._startGameButton\nwait 2");
        // After Continue during MainGame, the day, phase, queue length and the customer at the
        // counter must all be as they were, and his speech must contain his full name.
        Assert.Equal((1, GamePhase.MainGame, queue), (GM.Game.Day, GM.Game.GamePhase, GM.Game.Customers.Count));
        Assert.Equal(first, s.Find<MainGameCanvas>().CurrentCustomer.Generality.GetFullName());
        Assert.Contains(first, Speech(s));

        CloseTheShop(s);
        s.Do("click TabletCanvas.OptionsButton\nclick OptionsWindow.MainMenuButton\nwait 1\nclick MainMenuCanvas.startGameButton\nclick SaveSlotWindow._startGameButton\nwait 2");
        Assert.Equal((1, GamePhase.EndDay), (GM.Game.Day, GM.Game.GamePhase));
        Assert.True(s.In<TabletCanvas>("EndDayStatistics"));
        // Closing the tablet from the statistics must lead to day two's StartDay.
        s.Do("click TabletCanvas.CloseTablet\nwait 3");
        Assert.Equal((2, GamePhase.StartDay), (GM.Game.Day, GM.Game.GamePhase));
    }

    [Fact]
    public void OneDayFromOpeningToTheNextMorning()
    {
        using var s = new GameSession().NewGame();
        int saves = 0;
        // The handler counts saves: the test expects one after opening, two after closing the shop
        // and three the next morning.
        GameManager.Instance.OnSaveGame += () => saves++;
        s.Do("click StartDayCanvas.OpenButton");
        bool indicator = false;
        // Twenty samples 0.1 seconds apart cover two seconds. Seeing the SaveAnimation state once
        // is enough.
        for (int i = 0; i < 20; i++, s.Wait(0.1f))
            indicator |= s.In<SaveAnimationCanvas>("SaveAnimation");
        Assert.True(indicator);
        Assert.Equal(GamePhase.MainGame, GM.Game.GamePhase);
        Assert.Equal(1, saves);
        Assert.Equal(new[] { "Let's see", "Not interested", "Later" }, Choices(s));

        Customer first = s.Find<MainGameCanvas>().CurrentCustomer;
        int queue = GM.Game.Customers.Count;
        // "Later" (Alpha3) must move the customer to the end of the queue without changing the
        // queue's length.
        s.Do("key Alpha3\nwait 1");
        Assert.Same(first, GM.Game.Customers.Last());
        Assert.Equal(queue, GM.Game.Customers.Count);

        CloseTheShop(s);
        Assert.Equal(GamePhase.EndDay, GM.Game.GamePhase);
        Assert.Equal(2, saves);
        Assert.Contains("Daily stats", s.Screen());

        s.Do("click TabletCanvas.CloseTablet\nwait 3");
        Assert.Equal((2, GamePhase.StartDay), (GM.Game.Day, GM.Game.GamePhase));
        Assert.Equal(3, saves);
        Assert.True(s.In<StartDayCanvas>("ShowNewspaper"));
    }

    [Fact]
    public void MorningReportsShowOneAfterAnother()
    {
        using var s = new GameSession().NewGame();
        // Two loans are taken and days are skipped to day 7 without play. Closing that day must
        // then show two StartDayWindow reports in turn, each mentioning "paid", and leave no
        // window after the second is closed.
        GM.Game.AddLoan(GlobalConstants.LOAN_MINIMUM_VALUE);
        GM.Game.AddLoan(GlobalConstants.LOAN_MINIMUM_VALUE);
        while (GM.Game.Day < 7)
            GM.Game.StartNewDay(false);
        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        CloseTheShop(s);
        s.Do("click TabletCanvas.CloseTablet\nwait 3");
        Assert.Equal(8, GM.Game.Day);
        for (int report = 0; report < 2; report++)
        {
            Assert.True(s.In<AllWindowsCanvas>("StartDayWindow"));
            Assert.Contains("paid", s.Find<StartDayWindow>().GetComponentInChildren<GenericWindow>().GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text).Aggregate((a, b) => a + b));
            s.Do("click StartDayWindow.StartDayWindowCloseButton\nwait 1");
        }
        Assert.True(s.In<AllWindowsCanvas>("AllHidden"));
    }

    [Fact]
    public void ReadTheNewspapersArticlesAndTips()
    {
        using var s = new GameSession().NewGame();
        int read = 0;
        foreach (NewspaperAd ad in Object.FindObjectsOfType<NewspaperAd>())
        {
            // The ad's content is matched by type. Any content that is neither an Article nor an
            // ArticleDailyTip is skipped.
            string title = Field<object>(ad, "content") switch { Article a => a.Title, ArticleDailyTip t => t.Title, _ => null };
            if (title == null)
                continue;
            // ArticleButton is called on the component directly, not through a script line.
            ad.ArticleButton();
            s.Wait(1);
            Assert.True(s.In<AllWindowsCanvas>("GenericWindow"));
            Assert.Contains(title, s.Screen());
            s.Do("click GenericWindow.button1\nwait 1");
            Assert.True(s.In<AllWindowsCanvas>("AllHidden"));
            read++;
        }
        Assert.True(read > 0);
        Assert.DoesNotContain(s.Errors, e => e.Contains("ERROR KEY"));
    }

    [Fact]
    public void HireAnEmployeeFromTheNewspaper()
    {
        using var s = new GameSession().NewGame();
        // The last employee ad that the screen lists, pressed by its index.
        string ad = System.Text.RegularExpressions.Regex.Matches(s.Screen(), @"\[button (NewspaperAd\[\d\]).ArticleButton\]\n\s+title ""[^""]*looking for work""").Last().Groups[1].Value;
        s.Do($"click {ad}.ArticleButton\nclick HireEmployeeAdWindow.HireEmployeeButton");
        // Hiring must add exactly one employee and remove that ad's button from the screen.
        Assert.Single(GM.Game.Shop.Employees);
        Assert.DoesNotContain($"[button {ad}.ArticleButton]", s.Screen());
    }

    [Fact]
    public void BuyFromASeller()
    {
        using var s = new GameSession().NewGame();
        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        Customer seller = CallNext(s, Regular(CustomerType.SELLER));
        // ScanCustomer opens the customer scan on the tablet before the trade starts.
        s.Do("click MainGameCanvas.ScanCustomer");
        Assert.True(s.In<TabletCanvas>("ScanCustomer"));
        s.Do("click TabletCanvas.CloseTablet");
        long cash = GM.Game.Cash;
        HaggleToADeal(s);
        // The price is read after the deal from the trade's CustomerOffer, which the last round of
        // HaggleToADeal typed.
        long paid = Field<Trade>(s.Find<MainGameCanvas>(), "trade").CustomerOffer;
        Assert.Equal(cash - paid, GM.Game.Cash);
        Assert.Contains(seller.InventoryItem, GM.Game.Shop.Inventory);

        s.Do("click EndTradeWindow.EndTradeWindowButton\nwait 1");
        Assert.DoesNotContain(seller, GM.Game.Customers);
    }

    [Fact]
    public void TakeAPawn()
    {
        using var s = new GameSession().NewGame();
        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        Customer pawner = CallNext(s, Regular(CustomerType.PAWNER));
        long cash = GM.Game.Cash;
        HaggleToADeal(s);
        Assert.True(GM.Game.Cash < cash);
        // A pawned item must stay in the inventory with a task attached, and cash must have
        // dropped.
        Assert.True(pawner.InventoryItem.HasTask);
        Assert.Contains(pawner.InventoryItem, GM.Game.Shop.Inventory);
    }

    [Fact]
    public void SellToABuyer()
    {
        using var s = new GameSession().NewGame();
        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        Customer buyer = Regular(CustomerType.BUYER);
        // The buyer's item is reassigned until it is not a fake, so this test covers a real item
        // only.
        do
            CustomerGeneratorService.AssignNewItemForBuyerCustomer(buyer, GM.Game.Difficulty, GM.Game.Shop, 0);
        while (buyer.InventoryItem.Item.Fake);
        CallNext(s, buyer);
        long cash = GM.Game.Cash;
        HaggleToADeal(s);
        Assert.Equal(cash + Field<Trade>(s.Find<MainGameCanvas>(), "trade").CustomerOffer, GM.Game.Cash);
        Assert.DoesNotContain(buyer.InventoryItem, GM.Game.Shop.Inventory);
    }

    [Fact]
    public void ABadOfferAsksForConfirmationThenTheCustomerAnswers()
    {
        using var s = new GameSession().NewGame();
        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        CallNext(s, Regular(CustomerType.SELLER));
        // The offer is set to 0 before Deal. This must bring up the confirmation window while the
        // counter stays in Trade.
        s.Do("key Alpha1\nclick TabletCanvas.CloseTablet\nkey Alpha1\nclick MainGameCanvas.UpdatePlayerOfferValue 0\nclick MainGameCanvas.DealButton");
        Assert.True(s.In<AllWindowsCanvas>("GenericWindow"));
        Assert.True(s.In<MainGameCanvas>("Trade"));
        long cash = GM.Game.Cash;

        // After confirming, either the customer has ended the trade (NoDeal) or the LastCall state
        // must match trade.LastCall. In LastCall, one of the choices must be Brainwash.
        s.Do("click GenericWindow.button1");
        Trade trade = Field<Trade>(s.Find<MainGameCanvas>(), "trade");
        Assert.False(trade.Deal);
        Assert.True(trade.NoDeal ? s.In<MainGameCanvas>("EndTradeByCustomer") : trade.LastCall == s.In<MainGameCanvas>("LastCall"));
        if (trade.LastCall && !trade.NoDeal)
            Assert.Contains("Brainwash", string.Join("|", Choices(s)));

        // No deal, or the customer's "continue" twice once he has closed the trade.
        s.Do(trade.NoDeal ? "key Alpha1\nkey Alpha1\nwait 2" : "click CounterOfferDisplay.nopeButton\nwait 2");
        // Either branch must leave cash unchanged and return the counter to Speech.
        Assert.Equal(cash, GM.Game.Cash);
        Assert.True(s.In<MainGameCanvas>("Speech"));
    }

    [Fact]
    public void TheOfferKeysWorkInEachTradeAndNotBetween()
    {
        using var s = new GameSession().NewGame();
        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        CounterOfferDisplay display = s.Find<CounterOfferDisplay>();
        // This is repeated for two customers. PageUp must not move the offer before a trade starts
        // and must raise it during one, and Delete must end the trade back in Speech.
        for (int i = 0; i < 2; i++)
        {
            CallNext(s, Regular(CustomerType.SELLER));
            long offer = display.CounterOffer;
            s.Do("key PageUp");
            Assert.Equal(offer, display.CounterOffer);
            s.Do("key Alpha1\nclick TabletCanvas.CloseTablet\nkey Alpha1");
            offer = display.CounterOffer;
            s.Do("key PageUp");
            Assert.True(display.CounterOffer > offer);
            s.Do("key Delete\nwait 2");
            Assert.True(s.In<MainGameCanvas>("Speech"));
        }
    }

    [Fact]
    public void BrainwashAfterTheCustomerClosesStartsTheHagglingAgain()
    {
        using var s = new GameSession().NewGame();
        // A brainwasher is hired, and the test spends one of the shop's brainwash charges below.
        GM.Game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployee(true, GM.Game.FameLevel, EmployeeType.BRAINWASHER));
        int charges = GM.Game.Shop.BrainwashCharges;
        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        Customer seller = CallNext(s, Regular(CustomerType.SELLER));
        s.Do("key Alpha1\nclick TabletCanvas.CloseTablet\nkey Alpha1");
        MainGameCanvas counter = s.Find<MainGameCanvas>();
        Trade trade = Field<Trade>(counter, "trade");
        // More than the seller asks: a bad offer to confirm, then the seller takes it.
        s.Do("click MainGameCanvas.UpdatePlayerOfferValue " + (System.Math.Max(trade.CustomerOffer, seller.EstimatedPrice) + 1) + "\nclick MainGameCanvas.DealButton");
        if (s.In<AllWindowsCanvas>("GenericWindow"))
            s.Do("click GenericWindow.button1");
        Assert.True(trade.Deal);
        // With the deal made, Alpha1 must show two choices. Alpha2 then uses one charge and
        // replaces the Trade object, leaving the counter in Brainwash.
        s.Do("key Alpha1");
        Assert.Equal(2, Choices(s).Length);

        s.Do("key Alpha2\nwait 1");
        Assert.Equal(charges - 1, GM.Game.Shop.BrainwashCharges);
        Assert.NotSame(trade, Field<Trade>(counter, "trade"));
        Assert.True(s.In<MainGameCanvas>("Brainwash"));
    }

    [Fact]
    public void CallTheSellerOutOnAFake()
    {
        using var s = new GameSession().NewGame();
        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        Customer seller = CallNext(s, Regular(CustomerType.SELLER));
        // The item is marked as a known fake before the scan, so the counter offers two choices.
        // Alpha2 takes the second, after which reputation must be 60 and the seller gone.
        seller.InventoryItem.IdentifiedAsFake = true;
        s.Do("key Alpha1\nclick TabletCanvas.CloseTablet");
        Assert.Equal(2, Choices(s).Length);

        s.Do("key Alpha2");
        Assert.Equal(60, GM.Game.Player.Reputation);
        s.Do("click ResolveEffectWindow.CloseWindowButton\nwait 1");
        Assert.DoesNotContain(seller, GM.Game.Customers);
    }

    [Fact]
    public void EncounterChoiceThroughItsKey()
    {
        using var s = new GameSession().NewGame();
        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        CallNext(s, CustomerGeneratorService.GenerateNewEncounterCustomer(DatabaseManager.Instance.DataService.GetEncounter(2001)));
        Assert.Equal(2, Choices(s).Length);

        // The second choice of encounter 2001 must set reputation to 52 and record the encounter
        // as completed.
        s.Do("key Alpha2");
        Assert.Equal(52, GM.Game.Player.Reputation);
        Assert.Contains(2001, GM.Game.CompletedEncounters);
        s.Do("click ResolveEffectWindow.CloseWindowButton\nwait 1");
        Assert.NotEqual(CustomerType.ENCOUNTER, s.Find<MainGameCanvas>().CurrentCustomer.Type);
    }

    [Fact]
    public void EncounterChoiceThatTakesAnItem()
    {
        using var s = new GameSession().NewGame();
        // A fixed item is bought first. Encounter 3005's first choice opens the item picker, and
        // giving that item must remove it, raise cash and complete the encounter.
        var yoyo = new InventoryItem(ItemGeneratorService.GenerateFixedItem(5), 1, 1);
        GM.Game.Buy(yoyo, 0);
        s.Do("click StartDayCanvas.OpenButton\nwait 2");
        long cash = GM.Game.Cash;
        CallNext(s, CustomerGeneratorService.GenerateNewEncounterCustomer(DatabaseManager.Instance.DataService.GetEncounter(3005)));
        s.Do("key Alpha1");
        Assert.True(s.In<TabletCanvas>("ChooseItemForEncounter"));

        s.Do("click TabletItemsSection.ItemAssetButton " + GM.Game.Shop.Inventory.IndexOf(yoyo) + "\nclick InfoPanelItemForEncounter.chooseItemButton");
        Assert.DoesNotContain(yoyo, GM.Game.Shop.Inventory);
        Assert.True(GM.Game.Cash > cash);
        Assert.Contains(3005, GM.Game.CompletedEncounters);
    }

    [Fact]
    public void IddqdWinsAfterTheFinalChallengeThenPlaysOn()
    {
        using var s = new GameSession().NewGame(GlobalConstants.TEST_NICK_ONE);
        Assert.Equal((5000000000L, 20), (GM.Game.Cash, GM.Game.Shop.BaseShop.Id));
        // With TEST_NICK_ONE, each of three days must open with these encounters in this order.
        // Each is answered with its first choice before the shop is closed.
        foreach (int encounter in new[] { 1003, 1005, 1007 })
        {
            s.Do("click StartDayCanvas.OpenButton\nwait 2");
            Assert.Equal(encounter, s.Find<MainGameCanvas>().CurrentCustomer.Encounter.Id);
            s.Do("key Alpha1\nclick ResolveEffectWindow.CloseWindowButton\nwait 1");
            CloseTheShop(s);
            s.Do("click TabletCanvas.CloseTablet\nwait 3");
        }
        // After the third day the ending must be WIN_CASH, and the cash must be shown with
        // thousands separators.
        Assert.Equal(EndGameType.WIN_CASH, GM.Game.GameEnding);
        Assert.Contains("5,000,000,000", s.Screen());
        foreach (string button in new[] { "GameStatisticsButton", "NewGameButton", "MainMenuButton" })
            Assert.Contains($"[button EndGameCanvas.{button}]", s.Screen());

        // Tab must not open the tablet over the end screen.
        s.Do("key Tab\nwait 1");
        Assert.False(s.Find<TabletCanvas>().isTabletOpened);
        // justOneMoreDayButton must switch on infinite mode, clear the ending and reach day four's
        // StartDay.
        s.Do("click EndGameCanvas.justOneMoreDayButton\nwait 3");
        Assert.True(GM.Game.InfiniteMode);
        Assert.Equal((4, GamePhase.StartDay, EndGameType.NONE), (GM.Game.Day, GM.Game.GamePhase, GM.Game.GameEnding));
    }

    [Fact]
    public void TwoWeekEndsInTheRedLoseTheGame()
    {
        using var s = new GameSession().NewGame();
        // The payment is 1000 more than the cash on hand.
        GM.Game.PayForItem(GM.Game.Cash + 1000);
        for (int week = 1; week <= 2; week++)
        {
            // Days are skipped until the day number is a multiple of 7. That day's close must
            // charge the weekly shop cost as the day's shop expenses.
            while (GM.Game.Day % 7 != 0)
                GM.Game.StartNewDay(false);
            s.Do("click StartDayCanvas.OpenButton\nwait 2");
            CloseTheShop(s);
            Assert.Equal(GM.Game.Shop.GetTotalWeeklyCost(), GM.Game.GameStats.GetStats(GameStatType.EXPENSES_SHOP).DailyTotal);
            s.Do("click TabletCanvas.CloseTablet\nwait 3");
            // The first such week's end must not end the game. The second must give LOSE_CASH, and
            // its menu button must lead back to the main menu.
            Assert.Equal(week == 1 ? EndGameType.NONE : EndGameType.LOSE_CASH, GM.Game.GameEnding);
        }
        Assert.True(s.In<EndDayCanvas>("EndGame"));
        s.Do("click EndGameCanvas.MainMenuButton\nwait 1");
        Assert.NotNull(s.Find<MainMenuCanvas>());
    }
}
