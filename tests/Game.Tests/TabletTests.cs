// The tablet's jobs (E1-E19), each run from a new game through the handlers its buttons call.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Localization;
using Xunit;
using static GameSession;

public class TabletTests
{
    /// <summary>
    /// Shortcut to the GameManager singleton; the tests read and change game state through its Game
    /// and LifetimeStats after each NewGame.
    /// </summary>
    internal static GameManager GM => GameManager.Instance;

    /// <summary>The OK (first button) of the window open in AllWindowsCanvas, pressed as a click.</summary>
    internal static void Ok(GameSession session, string window = "genericWindow")
    {
        // The window is looked up as a field of AllWindowsCanvas by name, so the default reaches
        // genericWindow and callers pass another field name, such as
        // myHomeFullscreenOptionsWindow, for other windows.
        Component w = Field<Component>(AllWindowsCanvas.Instance, window);
        // The GenericWindow inside that window holds its buttons as GameObjects; button1, the
        // first, is taken as OK, and its Button component receives the click.
        Button ok = Field<GameObject>(w.GetComponentInChildren<GenericWindow>(), "button1").GetComponent<Button>();
        // Invoking onClick would run the listeners even on a disabled button, so this assert keeps
        // the helper from pressing what a player could not.
        Assert.True(ok.interactable);
        // Invoking onClick runs the same listeners a real click runs, without going through input
        // events.
        ok.onClick.Invoke();
        // The session advances half a second so the click's effects settle before the caller
        // asserts.
        session.Wait(0.5f);
    }

    [Fact]
    public void LoanTakenThenRepaid()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        // Cash before the loan, so the amount lent can be read as the difference once the loan is
        // taken.
        long cash = GM.Game.Cash;
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletSectionSelection.OnBankButtonPressed");
        // Switches to loans, applies and confirms in the generic window; the confirm is the step
        // that creates the loan.
        s.Do("click TabletBankSection._loansButton\nclick BankApplyButton._button\nclick GenericWindow.button1");
        Assert.Single(GM.Game.Loans);
        // The window is closed: its OK is no longer pressed.
        Assert.Throws<System.ArgumentException>(() => s.Do("click GenericWindow.button1"));
        // Still one loan, so the failed second click added none.
        Assert.Single(GM.Game.Loans);
        // The rise in cash is taken as the amount lent: with 1000 at the start and 6000 after, the
        // loan is 5000, which meets the bound below.
        long loan = GM.Game.Cash - cash;
        Assert.True(loan >= 5000);
        // The loan's remaining amount on the current day, formatted as currency, must be on
        // screen, so the loans list shows what is still owed.
        Assert.Contains(LocalizationManager.Instance.GetLocalizedStringForCurrency(GM.Game.Loans[0].GetRemainingAmount(GM.Game.Day)), s.Screen());

        // No investment while a loan runs.
        s.Do("click TabletBankSection._investmentsButton");
        BankApplyButton apply = s.Find<BankApplyButton>();
        // With a loan running, the apply button is disabled and its label reads the ongoingLoans
        // text.
        Assert.False(Field<Button>(apply, "_button").interactable);
        Assert.Equal(LocalizationManager.Instance.GetTextByKey("ongoingLoans"), Field<TMPro.TextMeshProUGUI>(apply, "_buttonLabel").text);

        // Back to loans; the list element's button starts repayment and the OK confirms it.
        s.Do("click TabletBankSection._loansButton\nclick BankLoansScrollviewElement.button\nclick GenericWindow.button1");
        Assert.Empty(GM.Game.Loans);
        // Repayment takes back more than the loan added, so cash ends below its starting value.
        Assert.True(GM.Game.Cash < cash);
    }

    [Fact]
    public void InvestmentMadeThenCancelled()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        long cash = GM.Game.Cash;
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletSectionSelection.OnBankButtonPressed");
        // The first risk button is clicked before applying; the assert below shows that it picks
        // LOW.
        s.Do("click TabletBankSection._investmentsButton\nclick BankInvestmentRiskButton._button\nclick BankApplyButton._button\nclick GenericWindow.button1");
        Assert.Equal(InvestmentRisk.LOW, Assert.Single(GM.Game.Investments).Risk);
        // The invested value leaves cash exactly: with 2000 in cash and an investment of 500, 1500
        // remains.
        Assert.Equal(cash - GM.Game.Investments[0].Value, GM.Game.Cash);
        Assert.Contains(InvestmentRiskMethods.GetName(InvestmentRisk.LOW), s.Screen());

        // Trashing the investment and confirming gives back its full value, so cash returns to
        // where it started.
        s.Do("click BankInvestmentsScrollviewElement._trashButton\nclick GenericWindow.button1");
        Assert.Empty(GM.Game.Investments);
        Assert.Equal(cash, GM.Game.Cash);
    }

    /// <summary>Opens the items section on that item (the first if null); its info panel.</summary>
    private static InfoPanelInventory Items(GameSession s, string itemId = null)
    {
        // With an id, the id is passed as the click's argument and the section opens on that item;
        // with null the step has no argument and opens on the first item, as ItemsBrowsed checks.
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletCanvas.ShowItemsSection" + (itemId == null ? "" : " " + itemId));
        return s.Find<InfoPanelInventory>();
    }

    /// <summary>
    /// Reads the panel's currentItem, the item it is showing now.
    /// </summary>
    private static InventoryItem Shown(InfoPanelInventory panel) => Field<InventoryItem>(panel, "currentItem");

    [Fact]
    public void ItemsBrowsed()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        InfoPanelInventory panel = Items(s);
        Assert.Equal(GM.Game.Shop.Inventory[0].Id, Shown(panel).Id);
        // The argument 1 picks the second asset button, matching Inventory[1] below.
        s.Do("click TabletItemsSection.ItemAssetButton 1");
        Assert.Equal(GM.Game.Shop.Inventory[1].Id, Shown(panel).Id);
        Assert.Contains(GM.Game.Shop.Inventory[1].Item.BaseItem.Name, s.Screen());
        s.Do("click InfoPanelInventory.ScanItemButton");
        // Scanning the shown item moves the tablet into its ScanItem state.
        Assert.True(s.In<TabletCanvas>("ScanItem"));
    }

    [Fact]
    public void ItemLockedIsNotTrashable()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        InfoPanelInventory panel = Items(s);
        // The lock button toggles: one click locks the first item and disables trashing, a second
        // unlocks it and enables trashing again.
        s.Do("click InfoPanelInventory.lockButton");
        Assert.True(GM.Game.Shop.Inventory[0].Locked);
        Assert.False(Field<ItemButton>(panel, "trashButton").GetComponent<Button>().interactable);
        s.Do("click InfoPanelInventory.lockButton");
        Assert.False(GM.Game.Shop.Inventory[0].Locked);
        Assert.True(Field<ItemButton>(panel, "trashButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ItemTrashed()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        int count = GM.Game.Shop.Inventory.Count;
        string id = Shown(Items(s)).Id;
        s.Do("click InfoPanelInventory.trashButton");
        s.Do("click GenericWindow.button1");
        Assert.Equal(count - 1, GM.Game.Shop.Inventory.Count);
        Assert.DoesNotContain(GM.Game.Shop.Inventory, i => i.Id == id);
        // Once the shown item is gone, the panel falls back to the new first item of the
        // inventory.
        Assert.Equal(GM.Game.Shop.Inventory[0].Id, Shown(s.Find<InfoPanelInventory>()).Id);
    }

    [Fact]
    public void EmployeeTaskStarted()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        // An expert is hired first so the estimate task has someone to take it.
        GM.Game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployee(true, GM.Game.FameLevel, EmployeeType.EXPERT));
        // First picks the first item not yet estimated by an expert, and throws if every item
        // already is.
        InventoryItem item = GM.Game.Shop.Inventory.First(i => !i.EstimatedByExpert);
        long cash = GM.Game.Cash;
        Items(s, item.Id);
        s.Do("click InfoPanelInventory.estimateButton");
        s.Do("click GenericWindow.button1");
        Assert.True(item.HasTask);
        // The task's cost is charged as soon as it is confirmed.
        Assert.Equal(cash - item.Task.Cost, GM.Game.Cash);
        // The panel's sliderBlock, which shows the running task, becomes active.
        Assert.True(Field<GameObject>(s.Find<InfoPanelInventory>(), "sliderBlock").activeSelf);
        // The running task's slider button jumps to the Employees section, where the assigned
        // employee's full name is shown.
        s.Do("click RunningTask.taskSliderButton");
        Assert.True(s.In<TabletCanvas>("Employees"));
        Assert.Contains(GM.Game.Shop.GetEmployee(item.Task.EmployeeId).Generality.GetFullName(), s.Screen());
    }

    [Fact]
    public void ReplicaMade()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        // A fake item is built and then passed to Buy with 100 as its second argument, so it
        // enters the inventory and Items can open on its id.
        var fake = new InventoryItem(ItemGeneratorService.GenerateNewFakeItem(GM.Game.FameLevel), 7, 7, false, false, true);
        GM.Game.Buy(fake, 100);
        Items(s, fake.Id);
        s.Do("click InfoPanelInventory._replicaButton");
        s.Do("click GenericWindow.button1");
        // Making a replica turns the fake into a replica and clears both its fake flag and its
        // identified-as-fake flag.
        Assert.True(fake.Item.Replica);
        Assert.False(fake.Item.Fake);
        Assert.False(fake.IdentifiedAsFake);
    }

    [Fact]
    public void ItemAddedToPersonalCollection()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        string id = Shown(Items(s)).Id;
        s.Do("click InfoPanelInventory._addToPersonalCollectionButton");
        s.Do("click GenericWindow.button1");
        // The item moves: it leaves the shop's inventory and enters the lifetime personal
        // collection, matched by id.
        Assert.DoesNotContain(GM.Game.Shop.Inventory, i => i.Id == id);
        Assert.Contains(GM.LifetimeStats.TrophyHallPersonalCollection, i => i.Id == id);
    }

    [Fact]
    public void ShopUpgraded()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        // The shop after the current one, read from the data service, is what the upgrade screen
        // offers.
        BaseShop next = DatabaseManager.Instance.DataService.GetNextBaseShop(GM.Game.Shop.BaseShop);
        long cash = GM.Game.Cash;
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletSectionSelection.ShopSectionButton\nclick TabletShopSection.upgradeShopButton");
        Assert.Contains(next.Name, s.Screen());
        s.Do("click TabletShopSection.buyNextShopButton");
        s.Do("click GenericWindow.button1");
        Assert.Equal(next.Id, GM.Game.Shop.BaseShop.Id);
        // The next shop's rent cost is paid at once.
        Assert.Equal(cash - next.RentCost, GM.Game.Cash);
        // The table's slot count shows the bigger shop's total.
        Assert.Contains("inventoryStatusBlock \"" + TextService.GetActualValueOnTotalValue(GM.Game.Shop.NumberOfFilledInventorySlots, GM.Game.Shop.NumberOfTotalInventorySlots) + "\"", s.Screen());
        // In the all-shops list, next steps one beyond the new current shop, so the shop after
        // that is shown.
        s.Do("click TabletShopSection.allShopsButton\nclick TabletShopSection.nextShopButton");
        Assert.Contains(DatabaseManager.Instance.DataService.GetNextBaseShop(next).Name, s.Screen());
    }

    [Fact]
    public void SkillPointBought()
    {
        using GameSession s = new GameSession().NewGame();
        int luck = GM.Game.Player.GetSkillValue(PlayerSkill.LUCK);
        // Cash and price are both read before the purchase, so the expected cash uses the values
        // in force at the click.
        long cash = GM.Game.Cash, price = GM.Game.Player.GetSkillIncrementPrice(PlayerSkill.LUCK);
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletSectionSelection.PlayerSectionButton\nclick TabletPlayerSection.IncrementLuckButton");
        s.Do("click GenericWindow.button1");
        Assert.Equal(luck + 1, GM.Game.Player.GetSkillValue(PlayerSkill.LUCK));
        Assert.Equal(cash - price, GM.Game.Cash);
    }

    [Fact]
    public void EmployeeTaskStoppedThenEmployeeFired()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        Employee expert = EmployeeGeneratorService.GenerateNewEmployee(true, GM.Game.FameLevel, EmployeeType.EXPERT);
        GM.Game.HireEmployee(expert);
        InventoryItem item = GM.Game.Shop.Inventory.First(i => !i.EstimatedByExpert);
        // A task is given to the expert directly, so the first click on the employee offers to
        // stop it.
        GM.Game.AddTask(GM.Game.CreateTask(item.Id, EmployeeType.EXPERT));
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletSectionSelection.EmployeesSectionButton");
        Assert.Contains(expert.Generality.GetFullName(), s.Screen());
        s.Do("click TabletEmployeesSection.employeeButton");
        // Confirming stops the task only; the employee is still hired afterwards.
        s.Do("click GenericWindow.button1");
        Assert.False(item.HasTask);
        Assert.Single(GM.Game.Shop.EmployeesOrderedList);
        // Cash is read after the stop so that the firing cost alone is measured.
        long cash = GM.Game.Cash;
        // A second click, now with no task running, fires the employee at the cost of one weekly
        // wage.
        s.Do("click TabletEmployeesSection.employeeButton");
        s.Do("click GenericWindow.button1");
        Assert.Empty(GM.Game.Shop.EmployeesOrderedList);
        Assert.Equal(cash - expert.WeeklyCost, GM.Game.Cash);
    }

    [Fact]
    public void TabletOpenedNavigatedAndClosedByKeys()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        // Tab opens the tablet on its main menu, which shows the player's nickname.
        s.Do("key Tab");
        Assert.True(s.In<TabletCanvas>("MainMenu"));
        Assert.Contains(GM.Game.Player.Nickname, s.Screen());
        s.Do("click TabletSectionSelection.PlayerSectionButton");
        Assert.True(s.In<TabletCanvas>("Player"));
        // A window over the tablet closes first.
        s.Do("click TabletPlayerSection.FameLevelInfoButton\nkey Escape");
        Assert.DoesNotContain("genericWindow", s.Screen());
        Assert.True(s.In<TabletCanvas>("Player"));
        // Each further Escape goes back one level: section to main menu, then main menu to hidden,
        // after which the section selection is no longer found.
        s.Do("key Escape");
        Assert.True(s.In<TabletCanvas>("MainMenu"));
        s.Do("key Escape");
        Assert.True(s.In<TabletCanvas>("TabletHidden"));
        Assert.Null(s.Find<TabletSectionSelection>());
    }

    [Fact]
    public void SectionsLeftByTheirBackButtons()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        s.Do("key Tab");
        // Each section is opened and left by the back button, and every one returns to the main
        // menu.
        foreach (string section in new[] { "Player", "Employees", "Items", "Shop", "Statistics", "World", "MyHome" })
        {
            s.Do($"click TabletSectionSelection.{section}SectionButton\nclick TabletCanvas.BackButton");
            Assert.True(s.In<TabletCanvas>("MainMenu"));
        }
        // The bank's button has a different name from the others, so it is opened separately.
        s.Do("click TabletSectionSelection.OnBankButtonPressed\nclick TabletCanvas.BackButton");
        Assert.True(s.In<TabletCanvas>("MainMenu"));
        // From a view inside a section, back returns one level, to that section and not to the
        // main menu.
        s.Do("click TabletSectionSelection.ItemsSectionButton\nclick InfoPanelInventory.ScanItemButton\nclick TabletCanvas.BackButton");
        Assert.True(s.In<TabletCanvas>("Items"));
        s.Do("click TabletCanvas.BackButton\nclick TabletSectionSelection.MyHomeSectionButton\nclick TabletMyHomeSection.UpgradesButton\nclick TabletCanvas.BackButton");
        Assert.True(s.In<TabletCanvas>("MyHome"));
    }

    [Fact]
    public void WorldEventsAndCharactersShown()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        // A quest is added straight to the game so that the world section has one to describe.
        GM.Game.ActiveQuests.Add(QuestType.REACH_ARTISTIC);
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletSectionSelection.WorldSectionButton");
        Assert.Contains(QuestTypeMethods.GetDescription(QuestType.REACH_ARTISTIC), s.Screen());
        s.Do("click TabletWorldSection.encounterCharactersButton");
        // The block pages through the characters in this order, so next moves from the first to
        // the second.
        var characters = EncounterCharacterMethods.GetOrderedCharactersList();
        Assert.Contains(EncounterCharacterMethods.GetDescription(characters[0], false), s.Screen());
        s.Do("click SpecialCharacterBlock.nextCharacterButton");
        Assert.Contains(EncounterCharacterMethods.GetDescription(characters[1], false), s.Screen());
        s.Do("click TabletWorldSection.ongoingEventsButton");
        // Exactly one entry is listed under ongoing events.
        Assert.Single(s.Find<TabletWorldSection>().GetComponentsInChildren<TabletWorldSectionEntry>());
    }

    [Fact]
    public void StatisticsShown()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletSectionSelection.StatisticsSectionButton");
        Assert.Contains(LocalizationManager.Instance.GetTextByKey("dailyStats"), s.Screen());
        s.Do("click TabletStatisticsSection.overallStatsButton");
        Assert.Contains(LocalizationManager.Instance.GetTextByKey("gameStats"), s.Screen());
        // Only the first line of the game stats text is checked.
        Assert.Contains(GM.Game.GameStats.GameStatsText().Split('\n')[0], s.Screen());
    }

    [Fact]
    public void BankOverviewShown()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletSectionSelection.OnBankButtonPressed");
        // The bank overview shows the assets total and the future expenses, each formatted as
        // currency.
        Assert.Contains(LocalizationManager.Instance.GetLocalizedStringForCurrency(GM.Game.GetAllAssetsTotalValue()), s.Screen());
        Assert.Contains(LocalizationManager.Instance.GetLocalizedStringForCurrency(GM.Game.GetFutureExpensesTotalCost()), s.Screen());
    }

    [Fact]
    public void MyHomeAssetBoughtChosenAndSold()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        var backgrounds = DatabaseManager.Instance.DataService.GetAllMyHomeBackground();
        int owned = GM.Game.MyHome.GetChosenAssetId(MyHomeAssetSlot.BACKGROUND);
        // The background after the owned one in the database list is the one nextButton shows and
        // the one bought; this needs the owned background not to be the last, or the index runs
        // out of range.
        MyHomeBackground next = backgrounds[backgrounds.FindIndex(b => b.Id == owned) + 1];
        long cash = GM.Game.Cash;
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletSectionSelection.MyHomeSectionButton\nclick TabletMyHomeSection.UpgradesButton");
        Assert.True(s.In<TabletCanvas>("MyHomeUpgrades"));
        // Opens the background slot, steps to the next background, then buys it.
        s.Do("click MyHomeUpgradesUI.backgroundButton\nclick MyHomeUpgradesUI.nextButton\nclick MyHomeUpgradesUI.buySellButton");
        s.Do("click GenericWindow.button1");
        Assert.True(GM.Game.MyHome.IsOwnedAssetId(MyHomeAssetSlot.BACKGROUND, next.Id));
        Assert.Equal(next.Id, GM.Game.MyHome.GetChosenAssetId(MyHomeAssetSlot.BACKGROUND));
        Assert.Equal(cash - next.Price, GM.Game.Cash);
        // Goes back to the owned background and chooses it, so the bought one is no longer chosen,
        // then steps forward again and sells it.
        s.Do("click MyHomeUpgradesUI.prevButton\nclick MyHomeUpgradesUI.chooseButton\nclick MyHomeUpgradesUI.nextButton\nclick MyHomeUpgradesUI.buySellButton");
        s.Do("click GenericWindow.button1");
        Assert.Equal(owned, GM.Game.MyHome.GetChosenAssetId(MyHomeAssetSlot.BACKGROUND));
        Assert.False(GM.Game.MyHome.IsOwnedAssetId(MyHomeAssetSlot.BACKGROUND, next.Id));
        // Net cash is the price paid minus what the sale returns: with a price of 1000 and a sell
        // price of 400, cash ends 600 below the start.
        Assert.Equal(cash - next.Price + MyHomeAssetSlotMethods.SellPrice(next), GM.Game.Cash);
    }

    [Fact]
    public void MyHomeFullscreenWithOptions()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        // wait 1 lets the switch to fullscreen finish before the state is checked.
        s.Do("click TabletCanvas.ShowMainMenu\nclick TabletSectionSelection.MyHomeSectionButton\nclick TabletMyHomeSection.FullscreenButton\nwait 1");
        Assert.True(s.In<TabletCanvas>("MyHomeFullscreen"));
        MyHomeFullscreenMode fullscreen = s.Find<MyHomeFullscreenMode>();
        // The avatar option is read first, so the toggle can be checked as its inverse whatever
        // its starting value.
        bool shown = OptionsService.MyHomeShowAvatar;
        s.Do("click MyHomeFullscreenMode.OptionButton");
        s.Do("click MyHomeFullscreenOptionsWindow.showAvatarToggle");
        Assert.Equal(!shown, OptionsService.MyHomeShowAvatar);
        Assert.Equal(!shown, Field<GameObject>(fullscreen, "avatar").activeSelf);
        // The options window is its own field of AllWindowsCanvas, so Ok is given its name.
        Ok(s, "myHomeFullscreenOptionsWindow");
        s.Do("click MyHomeFullscreenMode.CloseButton\nwait 1");
        Assert.True(s.In<TabletCanvas>("MyHome"));
    }

    [Fact]
    public void PersonalCollectionHoldsFifteen()
    {
        using GameSession s = new GameSession().NewGame(GlobalConstants.TEST_NICK_TWO);
        // The same first item is added until the collection holds 15, the cap this test checks.
        while (GM.LifetimeStats.TrophyHallPersonalCollection.Count < 15)
            GM.LifetimeStats.AddTrophyHallPersonalCollectionInventoryItem(GM.Game.Shop.Inventory[0]);
        int count = GM.Game.Shop.Inventory.Count;
        Items(s);
        // With the collection full, adding shows a warning and changes nothing: inventory count
        // and collection size stay as they were.
        s.Do("click InfoPanelInventory._addToPersonalCollectionButton");
        Assert.Contains(LocalizationManager.Instance.GetTextByKey("trophyHallWarningPersonalCollectionFull"), s.Screen());
        Assert.Equal(count, GM.Game.Shop.Inventory.Count);
        Assert.Equal(15, GM.LifetimeStats.TrophyHallPersonalCollection.Count);
    }
}
