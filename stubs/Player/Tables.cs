// Stands in for what Unity's scene files, prefabs and animator controllers hold: the root
// components of each scene, the elements of their lists, the components that share one object,
// the prefabs, and each controller's triggers, states, behaviours and animation events.
// Plain engine data, read from the code (field types, GetComponent calls, names of the methods
// no code calls).
using System;
using System.Collections.Generic;
using System.Linq;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static class Tables
{
    public static void Fill()
    {
        HostTables.FirstScene = LevelManager.SceneNames.AA_MainMenu.ToString();
        FillScenes();
        FillObjects();
        FillAnimators();
    }

    static void FillScenes()
    {
        SceneTable menu = Scene(LevelManager.SceneNames.AA_MainMenu,
            typeof(DatabaseManager), typeof(GameManager), typeof(ExceptionManager), typeof(LocalizationManager),
            typeof(AssetBundleManager), typeof(SoundManager), typeof(MusicManager), typeof(LevelManager),
            typeof(RemoteConfigManager), typeof(GameServicesManager), typeof(FaderCanvas), typeof(AllWindowsCanvas),
            typeof(MainMenuCanvas), typeof(MainMenuDynamicCanvas), typeof(ForceLetterboxing));
        Elements(menu, typeof(SaveSlotsCanvas), "_slotsWindows", typeof(SaveSlotWindow), 3);
        Elements(menu, typeof(AllWindowsCanvas), null, typeof(GDPRWindow), 1);
        // The consent window's two buttons (yes, no), each volume regulator's two (down, up).
        Elements(menu, typeof(GDPRWindow), null, typeof(Button), typeof(Button));
        Elements(menu, typeof(VolumeRegulator), null, typeof(Button), typeof(Button));
        // The options' language and currency arrows (previous, next), the game services' cancel, the
        // menu's links (Discord, Facebook, Twitter, the studio's site).
        Elements(menu, typeof(OptionsWindow), "languageSelector", typeof(Button), typeof(Button));
        Elements(menu, typeof(OptionsWindow), "currencySelector", typeof(Button), typeof(Button));
        Elements(menu, typeof(GameServicesWindow), null, typeof(Button));
        Elements(menu, typeof(MainMenuDynamicCanvas), null, typeof(Button), 4);
        // Shown by CreditsButton after the fade; its close button.
        menu.Inactive.Add((typeof(MainMenuCanvas), "creditsCanvas"));
        Elements(menu, typeof(CreditsCanvas), null, typeof(Button));
        // Shown by the game services window's cloud and login operations.
        menu.Inactive.Add((typeof(AllWindowsCanvas), "gameServicesWindow.operationWindow"));

        SceneTable creation = Scene(LevelManager.SceneNames.AB_CharacterCreation,
            typeof(CharacterCreationCanvas), typeof(CharCreationDynamicCanvas), typeof(ForceLetterboxing));
        // The attributes' and skills' info buttons, then the start button and the previous / next avatar
        // arrows; the back button, each skill's info button, the difficulty's info button.
        Elements(creation, typeof(CharacterCreationCanvas), null, typeof(PlayerAttributesInfoButton), typeof(SkillValuesTutorialButtons),
            typeof(Button), typeof(Button), typeof(Button));
        Elements(creation, typeof(CharCreationDynamicCanvas), null, typeof(Button));
        Elements(creation, typeof(SkillValuesTutorialButtons), null, typeof(Button), typeof(Button), typeof(Button), typeof(Button));
        Elements(creation, typeof(DifficultyButtons), null, typeof(Button));
        Elements(creation, typeof(PlayerReputationDisplay), null, typeof(Button));

        SceneTable game = Scene(LevelManager.SceneNames.AC_MainGame,
            typeof(MainGameDirector), typeof(MainGameCanvas), typeof(StartDayCanvas), typeof(EndDayCanvas),
            typeof(EndGameCanvas), typeof(TabletCanvas), typeof(AuctionCanvas), typeof(SaveAnimationCanvas),
            typeof(ShopCalendar), typeof(ShopCash), typeof(ForceLetterboxing));
        Elements(game, typeof(NewspaperAdList), null, typeof(NewspaperAd), NewspaperAdList.TOTAL_NEWSPAPER_SLOTS);
        Elements(game, typeof(ItemsOnShelves), null, typeof(ItemAsset), 6);
        // The newspaper's open button.
        Elements(game, typeof(StartDayCanvas), null, typeof(Button));
        // Child 1 is the tablet on the table (TabletCanvas.IsTabletButtonUsable, AuctionCanvas); the
        // last, the options button, which shows whether the tablet is open or not.
        Elements(game, typeof(TabletCanvas), null, typeof(TabletSectionSelection), typeof(TabletOnTheTable),
            typeof(TabletPlayerSection), typeof(TabletShopSection), typeof(TabletStatisticsSection),
            typeof(TabletWorldSection), typeof(TabletBankSection), typeof(TabletMyHomeSection), typeof(ClosableTablet), typeof(Button));
        // The open tablet's close button, its home screen's section buttons, the home section's
        // fullscreen, upgrades and info buttons, the fullscreen view's own close and options.
        Elements(game, typeof(ClosableTablet), null, typeof(Button));
        Elements(game, typeof(TabletSectionSelection), null, typeof(Button), 8);
        Elements(game, typeof(MyHomeFullscreenMode), null, typeof(Button), typeof(Button));
        Elements(game, typeof(TabletItemsSection), "inventoryItemAssetList", typeof(InventoryItemAsset), 8);
        Elements(game, typeof(TabletMyHomeSection), null, typeof(MyHomeUpgradesUI), typeof(Button), typeof(Button), typeof(Button), typeof(Button));
        Elements(game, typeof(TabletBankSection), null, typeof(BankOverviewInfoPanel), typeof(BankLoansInfoPanel), typeof(BankInvestmentsInfoPanel), typeof(Button));
        Elements(game, typeof(BankLoansInfoPanel), "_scrollviewElements", typeof(BankLoansScrollviewElement), 5);
        Elements(game, typeof(BankLoansInfoPanel), "_bankOfferButtons", typeof(BankOfferButton), 2);
        Elements(game, typeof(BankInvestmentsInfoPanel), "_scrollviewElements", typeof(BankInvestmentsScrollviewElement), 5);
        Elements(game, typeof(BankInvestmentsInfoPanel), "_bankOfferButtons", typeof(BankOfferButton), 2);
        Elements(game, typeof(BankInvestmentsScrollviewElement), null, typeof(Button));
        Elements(game, typeof(BankInvestmentsInfoPanel), "_riskButtonsManager", typeof(BankInvestmentRiskButton), 3);
        Elements(game, typeof(AuctionBuySelection), "auctionDoorsGroup", typeof(AuctionDoor), 4);
        Elements(game, typeof(AuctionStorage), "itemsOnAuctionBlock", typeof(ItemAsset), 4);
        Elements(game, typeof(CustomerBaloon), null, typeof(Button));
        // Shown by EndDayCanvas at the end of the game, over the tablet.
        game.Inactive.Add((typeof(EndGameCanvas), null));
        HostTables.CoveredBy[typeof(TabletCanvas)] = new List<(Type, string)> { (typeof(EndGameCanvas), "backgroundImage") };
        // Its buttons: game statistics, new game, main menu.
        Elements(game, typeof(EndGameCanvas), "endGameButtonsBlock", typeof(Button), 3);
        // The info buttons: the end-game screen's store page, the scans', the inventory's (and its
        // item's scan, among the item's buttons), the fame level's and reputation's; the auctions'
        // exit; the employee's and the home upgrades' info.
        Elements(game, typeof(EndGameCanvas), null, typeof(Button));
        Elements(game, typeof(TabletScanItem), null, typeof(Button));
        Elements(game, typeof(TabletScanCustomer), null, typeof(Button), 5);
        Elements(game, typeof(InfoPanelInventory), null, typeof(Button));
        Elements(game, typeof(InfoPanelInventory), "buttonsBlock", typeof(Button));
        // The sections' own back buttons (the items' and statistics' are their fields).
        Elements(game, typeof(TabletPlayerSection), null, typeof(Button), typeof(Button));
        foreach (Type section in new[] { typeof(TabletEmployeesSection), typeof(TabletShopSection), typeof(TabletWorldSection) })
            Elements(game, section, null, typeof(Button));
        Elements(game, typeof(PlayerReputationDisplay), null, typeof(Button));
        Elements(game, typeof(AuctionCanvas), "auctionBuyAndStorageDynamicCanvas", typeof(Button));
        Elements(game, typeof(TabletEmployeesSection), "employeeInfoBlock", typeof(Button));
        Elements(game, typeof(MyHomeUpgradesUI), null, typeof(Button));
        // Shown by AuctionCanvas in the auctions.
        game.Inactive.Add((typeof(AuctionCanvas), "auctionBuyAndStorageDynamicCanvas"));
        game.Inactive.Add((typeof(AuctionCanvas), "auctionSellDynamicCanvas"));
        // Shown by TabletEmployeesSection while the employee has a task.
        game.Inactive.Add((typeof(TabletEmployeesSection), "runningTaskBlock"));
        // The auction screens fill the screen over the shop and the newspaper.
        foreach (Type under in new[] { typeof(MainGameCanvas), typeof(StartDayCanvas) })
            HostTables.CoveredBy[under] = new List<(Type, string)> { (typeof(AuctionCanvas), "auctionBuySelection"),
                (typeof(AuctionCanvas), "auctionBuy"), (typeof(AuctionCanvas), "storageAuction"), (typeof(AuctionCanvas), "auctionSell") };
        // The storage auction's bid button waits for the door to open (EnableBidButton).
        game.Values[(typeof(AuctionStorage), "bidButton._interactable")] = "false";
        game.Values[(typeof(CounterOfferArrowPointerListener), "isButtonActive")] = "true";
        game.Values[(typeof(CounterOfferDisplay), "arrowButtonUp.isIncrementButton")] = "true";
        // The item pictures in the inventory's cells and the scan take no click.
        for (int i = 0; i < 8; i++)
            game.Values[(typeof(TabletItemsSection), $"inventoryItemAssetList.inventoryItemAssetList[{i}].itemAsset._interactable")] = "false";
        game.Values[(typeof(TabletScanItem), "itemAsset._interactable")] = "false";
        game.Values[(typeof(TabletWorldSection), "noEntriesText.key")] = "nothingToShow";
        game.Values[(typeof(CustomerSkillToggle), "checkV.m_Sprite")] = "Tick";
        game.Values[(typeof(CustomerSkillToggle), "checkX.m_Sprite")] = "Cross";
        game.Values[(typeof(BankLoansInfoPanel), "_bankOfferButtons[0]._isRightButton")] = "false";
        game.Values[(typeof(BankInvestmentsInfoPanel), "_bankOfferButtons[0]._isRightButton")] = "false";
        foreach (InvestmentRisk risk in new[] { InvestmentRisk.LOW, InvestmentRisk.MID, InvestmentRisk.HIGH })
        {
            game.Values[(typeof(BankInvestmentsInfoPanel), $"_riskButtonsManager._riskButtonsManager[{(int)risk - 1}]._investmentRiskLevel")] = risk.ToString();
            game.Values[(typeof(BankInvestmentsInfoPanel), $"_riskButtonsManager._riskButtonsManager[{(int)risk - 1}]._buttonLabel.key")] = risk.ToString().ToLower() + "Risk";
        }

        SceneTable trophyHall = Scene(LevelManager.SceneNames.AD_TrophyHall,
            typeof(TrophyHallCanvas), typeof(TrophyHallDynamicCanvas), typeof(ForceLetterboxing));
        Elements(trophyHall, typeof(TrophyHallCanvas), null, typeof(BestItemsWindow), typeof(BestItemsWindow), typeof(PersonalCollectionWindow));
        Elements(trophyHall, typeof(BestItemsWindow), "_items", typeof(ItemAssetTrophyHall), GlobalConstants.TROPHY_HALL_SLOTS);
        Elements(trophyHall, typeof(PersonalCollectionWindow), "_itemsAssets", typeof(ItemAssetTrophyHall), GlobalConstants.TROPHY_HALL_PERSONAL_COLLECTION_SLOTS);
        trophyHall.Values[(typeof(TrophyHallCanvas), "BestItemsWindow[0]._bestItemsTab")] = nameof(TrophyHallBestItemsTab.BEST_SOLD);
        trophyHall.Values[(typeof(TrophyHallCanvas), "BestItemsWindow[1]._bestItemsTab")] = nameof(TrophyHallBestItemsTab.BEST_PURCHASED);
        // A cell's buttons sit in its item blocks, which show once ItemAsset.Initialize fills the cell.
        foreach (string block in new[] { "normalItemBlock", "largeItemBlock" })
        {
            Elements(trophyHall, typeof(ItemAsset), block, typeof(Button));
            trophyHall.Inactive.Add((typeof(ItemAsset), block));
        }

        SceneTable catalogue = Scene(LevelManager.SceneNames.AE_ItemsCatalogue,
            typeof(ItemCatalogueCanvas), typeof(ForceLetterboxing));
        Elements(catalogue, typeof(ItemCatalogueCanvas), "categoryTabs", typeof(ItemCategoryButton), 4);
        Elements(catalogue, typeof(ItemCatalogueCanvas), "itemsGrid", typeof(ItemAssetCatalogue), 6);
        // Its back and info buttons.
        Elements(catalogue, typeof(ItemCatalogueCanvas), null, typeof(Button), typeof(Button));

        // A value keyed "a.b" goes to field b of a component on the object that field (or child) a holds.
        foreach (SceneTable scene in HostTables.Scenes.Values)
        {
            scene.Values[(typeof(ForceLetterboxing), "targetWidth")] = "1920";
            scene.Values[(typeof(ForceLetterboxing), "targetHeight")] = "1080";
            foreach ((string field, StampType stamp) in new[] { ("_estimatedStamp", StampType.ESTIMATE), ("_fakeStamp", StampType.FAKE),
                ("_pawnedStamp", StampType.PAWNED), ("_stolenStamp", StampType.STOLEN), ("_newStamp", StampType.NEW), ("_replicaStamp", StampType.REPLICA) })
            {
                scene.Values[(typeof(StampsContainer), field + "._stampType")] = stamp.ToString();
                scene.Values[(typeof(StampsContainer), field + ".m_Sprite")] = stamp.ToString();
            }
        }
    }

    static void FillObjects()
    {
        Companions(typeof(Button), typeof(ItemButton), typeof(SelectableButton), typeof(TabletButton),
            typeof(BankInvestmentRiskButton), typeof(BankOfferButton), typeof(NewspaperAd), typeof(ItemStamp),
            typeof(CounterOfferArrowPointerListener), typeof(SingleButtonInfoWindow), typeof(AuctionDoor), typeof(ChoiceButton),
            typeof(TabletOnTheTable), typeof(PlayerAttributesInfoButton));
        Companions(typeof(Image), typeof(TabletOnTheTable), typeof(TradeDetailsAddonForStamp), typeof(ItemStamp));
        Companions(typeof(Canvas), typeof(AllWindowsCanvas), typeof(SaveSlotsCanvas));
        Companions(typeof(ShareManager), typeof(MainMenuDynamicCanvas), typeof(TabletScanItem), typeof(TabletScanCustomer),
            typeof(MyHomeFullscreenMode), typeof(TrophyHallItemDetailsWindow));
        // Windows that fill their GenericWindow through GetComponentInChildren.
        Companions(typeof(GenericWindow), typeof(EndTradeWindow), typeof(ResolveEffectWindow), typeof(StartDayWindow),
            typeof(AuctionAdWindow), typeof(AuctionSellFakeItemWindow), typeof(EndAuctionWindow), typeof(HireEmployeeAdWindow),
            typeof(CrossPromoWindow), typeof(GameStatsWindow), typeof(MyHomeFullscreenOptionsWindow), typeof(QuitGameWindow),
            typeof(BaseItemDetailsWindow), typeof(TrophyHallItemDetailsWindow));
        Companions(typeof(HorizontalLayoutGroup), typeof(StampsContainer));
        Companions(typeof(Camera), typeof(ForceLetterboxing));
        Companions(typeof(DialogueManager), typeof(MainGameCanvas));
        Companions(typeof(ScrollRect), typeof(TESTScroller));
        HostTables.Companions[typeof(ItemAsset)] = new List<Type> { typeof(Button), typeof(ItemAssetButton) };
        HostTables.Companions[typeof(ItemAssetCatalogue)] = new List<Type> { typeof(ItemAsset), typeof(Button) };
        HostTables.Companions[typeof(ItemAssetTrophyHall)] = new List<Type> { typeof(ItemAsset) };
        HostTables.Companions[typeof(ItemCategoryButton)] = new List<Type> { typeof(TabletButton), typeof(SelectableButton), typeof(Button) };

        // Persistent calls set in the inspector where the code relies on the event reaching them.
        HostTables.Listeners[(typeof(ScreenMode), "fullscreenToggle")] = nameof(ScreenMode.FullscreenToggle);
        HostTables.Listeners[(typeof(ScreenMode), "prevResolutionButton")] = nameof(ScreenMode.WindowedResolutionButton) + " false";
        HostTables.Listeners[(typeof(ScreenMode), "nextResolutionButton")] = nameof(ScreenMode.WindowedResolutionButton) + " true";
        // The tablet's and the auctions' buttons, each calling its handler by name.
        foreach ((Type type, string field, string call) in new[] {
            (typeof(InfoPanelInventory), "lockButton", "LockButton"), (typeof(InfoPanelInventory), "estimateButton", "EstimateButton"),
            (typeof(InfoPanelInventory), "repairButton", "RepairButton"), (typeof(InfoPanelInventory), "forgeButton", "ForgeButton"),
            (typeof(InfoPanelInventory), "_replicaButton", "OnReplicaButtonPressed"), (typeof(InfoPanelInventory), "trashButton", "TrashButton"),
            (typeof(InfoPanelInventory), "_addToPersonalCollectionButton", "OnAddToPersonalCollectionButton"),
            (typeof(TabletItemsSection), "prevPageButton", "ArrowButton false"), (typeof(TabletItemsSection), "nextPageButton", "ArrowButton true"),
            (typeof(RunningTask), "taskSliderButton", "TaskSliderButton"), (typeof(BankLoansScrollviewElement), "button", "RepayButton"),
            (typeof(TabletEmployeesSection), "employeeButton", "EmployeeButton"),
            (typeof(TabletEmployeesSection), "prevEmployeeButton", "ShowOtherEmployee false"), (typeof(TabletEmployeesSection), "nextEmployeeButton", "ShowOtherEmployee true"),
            (typeof(TabletShopSection), "currentShopButton", "CurrentShopButton true"), (typeof(TabletShopSection), "upgradeShopButton", "UpgradeShopButton"),
            (typeof(TabletShopSection), "allShopsButton", "AllShopsButton"), (typeof(TabletShopSection), "buyNextShopButton", "BuyNewShop"),
            (typeof(TabletShopSection), "prevShopButton", "ChangeShop false"), (typeof(TabletShopSection), "nextShopButton", "ChangeShop true"),
            (typeof(TabletWorldSection), "ongoingEventsButton", "OngoingEventsButton true"), (typeof(TabletWorldSection), "encounterCharactersButton", "EncounterCharactersButton"),
            (typeof(SpecialCharacterBlock), "prevCharacterButton", "ScrollEncounterCharacter false"), (typeof(SpecialCharacterBlock), "nextCharacterButton", "ScrollEncounterCharacter true"),
            (typeof(TabletStatisticsSection), "dailyStatsButton", "DailyStatsButton true"), (typeof(TabletStatisticsSection), "weeklyStatsButton", "WeeklyStatsButton true"),
            (typeof(TabletStatisticsSection), "monthlyStatsButton", "MonthlyStatsButton true"), (typeof(TabletStatisticsSection), "overallStatsButton", "GameStatsButton true"),
            (typeof(MyHomeUpgradesUI), "backgroundButton", "AssetSlotButton 0"), (typeof(MyHomeUpgradesUI), "houseButton", "AssetSlotButton 1"),
            (typeof(MyHomeUpgradesUI), "gardenButton", "AssetSlotButton 2"), (typeof(MyHomeUpgradesUI), "vehicleButton", "AssetSlotButton 3"),
            (typeof(MyHomeUpgradesUI), "prevButton", "ArrowButton false"), (typeof(MyHomeUpgradesUI), "nextButton", "ArrowButton true"),
            (typeof(MyHomeUpgradesUI), "buySellButton", "BuySellButton"), (typeof(MyHomeUpgradesUI), "chooseButton", "ChooseButton"),
            (typeof(MyHomeFullscreenOptionsWindow), "showAvatarToggle", "ShowAvatarToggle"), (typeof(MyHomeFullscreenOptionsWindow), "showCashToggle", "ShowCashToggle"),
            (typeof(Auction), "bidButton", "BidButton"), (typeof(Auction), "leaveAuctionButton", "LeaveAuctionButton"),
            (typeof(AuctionStorage), "storageDoorButton", "StorageDoorButton"), (typeof(AuctionBuy), "itemAsset", "ScanButton"),
            (typeof(AuctionSell), "itemAsset", "ScanButton"),
            (typeof(MainMenuCanvas), "optionsButton", "OptionsButton"), (typeof(MainMenuCanvas), "gameServicesButton", "GameServicesButton"),
            (typeof(MainMenuCanvas), "creditsButton", "CreditsButton"), (typeof(MainMenuCanvas), "newsButton", "NewsButton"),
            (typeof(MainMenuCanvas), "itemsCatalogueButton", "ItemsCatalogueButton"), (typeof(MainMenuCanvas), "extraMenuButton", "ExtraMenuButton"),
            (typeof(MainMenuCanvas), "crossPromoGameButton", "CrossPromoGameButton"), (typeof(MainMenuCanvas), "mainMenuButton", "MainMenuButton"),
            (typeof(GameServicesWindow), "loginLogoutButton", "LoginLogoutButton"), (typeof(GameServicesWindow), "achievementsButton", "AchievementsButton"),
            (typeof(GameServicesWindow), "uploadCloudButton", "CloudOperationButton true"), (typeof(GameServicesWindow), "downloadCloudButton", "CloudOperationButton false"),
            (typeof(GDPRWindow), "Button[0]", "ConsentButton true"), (typeof(GDPRWindow), "Button[1]", "ConsentButton false"),
            (typeof(VolumeRegulator), "Button[0]", "ChangeVolumeButton false"), (typeof(VolumeRegulator), "Button[1]", "ChangeVolumeButton true"),
            (typeof(ItemCatalogueCanvas), "prevCategoryButton", "ScrollCategoryButton false"), (typeof(ItemCatalogueCanvas), "nextCategoryButton", "ScrollCategoryButton true"),
            (typeof(ItemCatalogueCanvas), "prevPageButton", "ScrollItemsButton false"), (typeof(ItemCatalogueCanvas), "nextPageButton", "ScrollItemsButton true"),
            (typeof(ItemCategoryButton), null, "ButtonPressed"), (typeof(ItemAssetCatalogue), null, "ButtonPressed"),
            (typeof(ItemAssetButton), null, "ButtonPressed"), (typeof(NewspaperAd), null, "ArticleButton"),
            (typeof(TabletCanvas), "itemsSection.backButton", "BackButton"), (typeof(TabletCanvas), "scanItem.goBackButtonBlock", "BackButton"),
            (typeof(TabletCanvas), "TabletPlayerSection[2].Button[1]", "BackButton"), (typeof(TabletCanvas), "employeeSection.Button[0]", "BackButton"),
            (typeof(TabletCanvas), "TabletShopSection[3].Button[0]", "BackButton"), (typeof(TabletCanvas), "TabletStatisticsSection[4].backButton", "BackButton"),
            (typeof(TabletCanvas), "TabletWorldSection[5].Button[0]", "BackButton"), (typeof(TabletCanvas), "TabletBankSection[6].Button[3]", "BackButton"),
            (typeof(TabletCanvas), "TabletMyHomeSection[7].Button[4]", "BackButton"), (typeof(TabletCanvas), "ClosableTablet[8].Button[0]", "CloseTablet"),
            (typeof(TabletPlayerSection), "competenceBlock.skillButton", "IncrementCompetenceButton"), (typeof(TabletPlayerSection), "charismaBlock.skillButton", "IncrementCharismaButton"),
            (typeof(TabletPlayerSection), "insightBlock.skillButton", "IncrementInsightButton"), (typeof(TabletPlayerSection), "luckBlock.skillButton", "IncrementLuckButton"),
            (typeof(EndGameCanvas), "justOneMoreDayButton", "JustOneMoreDayButton"), (typeof(EndGameCanvas), "endGameButtonsBlock.endGameButtonsBlock[0]", "GameStatisticsButton"),
            (typeof(EndGameCanvas), "endGameButtonsBlock.endGameButtonsBlock[1]", "NewGameButton"), (typeof(EndGameCanvas), "endGameButtonsBlock.endGameButtonsBlock[2]", "MainMenuButton"),
            (typeof(MainGameCanvas), "counterOfferDisplay.dealButton", "DealButton true"), (typeof(MainGameCanvas), "counterOfferDisplay.nopeButton", "NoDealButton"),
            (typeof(CounterOfferDisplay), "inputField.onSelect", "OnInputFieldSelect"), (typeof(CounterOfferDisplay), "inputField.onValueChanged", "OnInputFieldValueChanged"),
            (typeof(CounterOfferDisplay), "inputField.onDeselect", "OnInputFieldDeselect"),
            (typeof(CharacterCreationCanvas), "Button[2]", "StartButton"), (typeof(CharacterCreationCanvas), "Button[3]", "ChangeAvatarButton false"),
            (typeof(CharacterCreationCanvas), "Button[4]", "ChangeAvatarButton true"), (typeof(CharCreationDynamicCanvas), "Button[0]", "BackButton"),
            (typeof(PlayerAttributesInfoButton), null, "InfoButton"), (typeof(SkillValuesTutorialButtons), "Button[0]", "CompetenceTutorialButton"),
            (typeof(SkillValuesTutorialButtons), "Button[1]", "CharismaTutorialButton"), (typeof(SkillValuesTutorialButtons), "Button[2]", "InsightTutorialButton"),
            (typeof(SkillValuesTutorialButtons), "Button[3]", "LuckTutorialButton"), (typeof(DifficultyButtons), "easyButton", "DifficultyButtonPressed 1"),
            (typeof(DifficultyButtons), "normalButton", "DifficultyButtonPressed 2"), (typeof(DifficultyButtons), "hardButton", "DifficultyButtonPressed 3"),
            (typeof(DifficultyButtons), "Button[0]", "DifficultyInfoButton"), (typeof(ItemCatalogueCanvas), "Button[0]", "MainMenuButton"),
            (typeof(ItemCatalogueCanvas), "Button[1]", "InfoButton"), (typeof(StartDayCanvas), "Button[0]", "OpenButton"),
            (typeof(TabletCanvas), "TabletOnTheTable[1]", "ShowMainMenu"), (typeof(TabletCanvas), "Button[9]", "OptionsButton"),
            (typeof(TabletSectionSelection), "Button[0]", "PlayerSectionButton"), (typeof(TabletSectionSelection), "Button[1]", "EmployeesSectionButton"),
            (typeof(TabletSectionSelection), "Button[2]", "ItemsSectionButton"), (typeof(TabletSectionSelection), "Button[3]", "ShopSectionButton"),
            (typeof(TabletSectionSelection), "Button[4]", "StatisticsSectionButton"), (typeof(TabletSectionSelection), "Button[5]", "WorldSectionButton"),
            (typeof(TabletSectionSelection), "Button[6]", "OnBankButtonPressed"), (typeof(TabletSectionSelection), "Button[7]", "MyHomeSectionButton"),
            (typeof(TabletMyHomeSection), "Button[1]", "FullscreenButton"), (typeof(TabletMyHomeSection), "Button[2]", "UpgradesButton"),
            (typeof(TabletMyHomeSection), "Button[3]", "InfoButton"), (typeof(MyHomeFullscreenMode), "Button[0]", "CloseButton"),
            (typeof(MyHomeFullscreenMode), "Button[1]", "OptionButton"), (typeof(MyHomeFullscreenMode), "shareButton", "ShareButton"),
            (typeof(OptionsWindow), "languageSelector.languageSelector[0]", "ChangeLanguageButton false"), (typeof(OptionsWindow), "languageSelector.languageSelector[1]", "ChangeLanguageButton true"),
            (typeof(OptionsWindow), "currencySelector.currencySelector[0]", "ChangeCurrencyButton false"), (typeof(OptionsWindow), "currencySelector.currencySelector[1]", "ChangeCurrencyButton true"),
            (typeof(GameServicesWindow), "Button[0]", "CancelButton"), (typeof(MainMenuDynamicCanvas), "steamButton", "SteamButton"),
            (typeof(MainMenuDynamicCanvas), "shareButton", "ShareButton"), (typeof(MainMenuDynamicCanvas), "Button[0]", "DiscordButton"),
            (typeof(MainMenuDynamicCanvas), "Button[1]", "FacebookButton"), (typeof(MainMenuDynamicCanvas), "Button[2]", "TwitterButton"),
            (typeof(MainMenuDynamicCanvas), "Button[3]", "DrabelorButton"), (typeof(PlayerReputationDisplay), "Button[0]", "ReputationInfoButton"),
            (typeof(EndGameCanvas), "Button[0]", "GoToSteamButton"), (typeof(TabletScanItem), "Button[0]", "InfoButton"),
            (typeof(TabletScanItem), "quickEstimateBlock", "QuickEstimateButton"), (typeof(TabletScanItem), "shareButton", "ShareButton"),
            (typeof(TabletScanCustomer), "Button[0]", "InfoButton"), (typeof(TabletScanCustomer), "Button[1]", "CompetenceInfoButton"),
            (typeof(TabletScanCustomer), "Button[2]", "GreedInfoButton"), (typeof(TabletScanCustomer), "Button[3]", "CollectorInfoButton"),
            (typeof(TabletScanCustomer), "Button[4]", "ImpatientInfoButton"), (typeof(TabletScanCustomer), "shareButton", "ShareButton"),
            (typeof(InfoPanelInventory), "Button[0]", "InfoButton"), (typeof(InfoPanelInventory), "buttonsBlock.buttonsBlock[0]", "ScanItemButton"),
            (typeof(TabletPlayerSection), "Button[0]", "FameLevelInfoButton"), (typeof(MyHomeUpgradesUI), "Button[0]", "InfoButton"),
            (typeof(TabletEmployeesSection), "employeeInfoBlock.employeeInfoBlock[0]", "InfoButton"),
            (typeof(AuctionCanvas), "auctionBuyAndStorageDynamicCanvas.auctionBuyAndStorageDynamicCanvas[0]", "AuctionExitButton") })
            HostTables.Listeners[(type, field)] = call;
        // Each inventory cell's button picks the item at its position; the item's picture on it takes no click.
        for (int i = 0; i < 8; i++)
            HostTables.Listeners[(typeof(TabletItemsSection), $"inventoryItemAssetList.inventoryItemAssetList[{i}].itemButton")] = "ItemAssetButton " + i;
        // Each item of the storage unit scans that item.
        for (int i = 0; i < 4; i++)
            HostTables.Listeners[(typeof(AuctionStorage), $"itemsOnAuctionBlock.itemsOnAuctionBlock[{i}]")] = "ScanItem " + i;

        HostTables.Listeners[(typeof(CreditsCanvas), "Button[0]")] = nameof(CreditsCanvas.CloseButton);
        // The customer at the counter: pressing them scans them.
        HostTables.Listeners[(typeof(MainGameCanvas), "customerBaloon.Button[0]")] = nameof(MainGameCanvas.ScanCustomer);
        // A personal collection item's delete confirmation holds its OK and Cancel.
        foreach (string field in new[] { "_deleteConfirmationWindowOkButton", "_deleteConfirmationWindowCancelButton" })
            HostTables.Panels[(typeof(TrophyHallItemDetailsWindow), field)] = "_deleteConfirmationWindow";

        // The objects that get CloseByKey from AllWindowsCanvas's close-key watcher while they show.
        foreach (Type type in new[] { typeof(CreditsCanvas), typeof(ClosableTablet), typeof(GenericWindow), typeof(EndTradeWindow),
            typeof(ResolveEffectWindow), typeof(StartDayWindow), typeof(EndAuctionWindow), typeof(AuctionSellFakeItemWindow),
            typeof(GameServicesWindow), typeof(GameServicesOperationWindow) })
            HostTables.Tags[type] = "Closable";

        HostTables.Prefabs[(typeof(CustomerBaloon), "choiceButtonPrefab")] = typeof(ChoiceButton);
        HostTables.Prefabs[(typeof(TabletWorldSection), "ongoingEventEntryPrefab")] = typeof(TabletWorldSectionEntry);
        HostTables.Prefabs[(typeof(WIPIcon), "tooltipPrefab")] = typeof(TextMeshProUGUI);

        On(typeof(MainMenuCanvas), new[] { "startGameButton", "optionsButton", "gameServicesButton", "creditsButton",
            "trophyHallButton", "itemsCatalogueButton", "extraMenuButton", "crossPromoGameButton", "mainMenuButton" }, typeof(Button));
        On(typeof(MainMenuCanvas), "newsButton", typeof(Button), typeof(ContinuousScrollingText));
        On(typeof(MainMenuCanvas), "creditsCanvas", typeof(CreditsCanvas));
        On(typeof(SaveSlotsCanvas), "_saveSlotsDynamicCanvas", typeof(Button));
        On(typeof(SaveSlotWindow), new[] { "_backupLoadedWindow", "_corruptedLoadWindow" }, typeof(SingleButtonInfoWindow));
        On(typeof(GenericWindow), new[] { "button1", "button2" }, typeof(ChoiceButton));
        On(typeof(OptionsWindow), "currencySelector", typeof(TextMeshProUGUI));
        On(typeof(GameServicesWindow), "loginLogoutButton", typeof(TextMeshProUGUI));
        On(typeof(TabletItemsSection), "infoPanelChooseItem", typeof(InfoPanelItemForAuction), typeof(InfoPanelItemForEncounter));
        On(typeof(TabletEmployeesSection), "runningTaskBlock", typeof(RunningTask));
        On(typeof(TabletEmployeesSection), "noEmployeesTextBlock", typeof(TextMeshProUGUI));
        On(typeof(InfoPanelInventory), "sliderBlock", typeof(RunningTask));
        On(typeof(TabletWorldSection), "specialCharacterBlock", typeof(SpecialCharacterBlock));
        On(typeof(TabletWorldSection), "noEntriesText", typeof(TextMeshProUGUI), typeof(UILocalization));
        On(typeof(BankInvestmentRiskButton), "_buttonLabel", typeof(UILocalization));
        On(typeof(TabletScanItem), "quickEstimateBlock", typeof(ItemButton), typeof(TextMeshProUGUI));
        On(typeof(TabletShopSection), new[] { "prevShopButton", "nextShopButton" }, typeof(Button));
        On(typeof(TabletStatisticsSection), "backButton", typeof(Button));
        On(typeof(TabletScanItem), "goBackButtonBlock", typeof(Button));
        On(typeof(TabletShopSection), "upgradeShopButton", typeof(TabletButton), typeof(TextMeshProUGUI));
        On(typeof(TabletOnTheTable), "inventoryStatusBlock", typeof(TextMeshProUGUI));
        On(typeof(CounterOfferDisplay), new[] { "arrowButtonUp", "arrowButtonDown" }, typeof(CounterOfferArrowPointerListener), typeof(Image));
        On(typeof(CounterOfferDisplay), new[] { "nopeButton", "dealButton" }, typeof(Image));
        On(typeof(AuctionSell), "startAuctionButton", typeof(Button));
        // The sell auction's bid button is its start button, which hides once the auction starts.
        HostTables.Shared[(typeof(AuctionSell), "bidButton")] = "startAuctionButton";
        On(typeof(MyHomeFullscreenMode), "avatar", typeof(Image));
        // The fullscreen view's own cash display, which its options show or hide.
        On(typeof(MyHomeFullscreenMode), "dedicatedTopUI", typeof(ShopCash));
        On(typeof(EndGameCanvas), new[] { "avatar", "avatarDirt" }, typeof(Image));
        On(typeof(EndGameCanvas), "justOneMoreDayButton", typeof(Button));
        On(typeof(DifficultyButtons), new[] { "easyButton", "normalButton", "hardButton" }, typeof(Button));
        On(typeof(MainMenuDynamicCanvas), new[] { "steamButton", "shareButton" }, typeof(Button));
        foreach (Type type in new[] { typeof(MyHomeFullscreenMode), typeof(TabletScanItem), typeof(TabletScanCustomer) })
            On(type, "shareButton", typeof(Button));
        On(typeof(NewspaperAd), new[] { "circle", "check" }, typeof(Image));
        On(typeof(CustomerSkillSlider), "unknownValue", typeof(TextMeshProUGUI));
        On(typeof(CustomerSkillToggle), "unknownValue", typeof(TextMeshProUGUI));
        On(typeof(CustomerSkillToggle), new[] { "checkV", "checkX" }, typeof(Image));

        // An item's images and panels sit in its normal or large block, whichever the code shows.
        foreach (string part in new[] { "Image", "ConditionLayer", "HighlightPanel", "DarkenPanel" })
            HostTables.Panels[(typeof(ItemAsset), "normalItem" + part)] = "normalItemBlock";
        foreach (string part in new[] { "Image", "ConditionLayer", "HighlightPanel1", "HighlightPanel2", "HighlightPanel3", "DarkenPanel1", "DarkenPanel2", "DarkenPanel3" })
            HostTables.Panels[(typeof(ItemAsset), "largeItem" + part)] = "largeItemBlock";
        // The best items' total has its own panel, which BestItemsWindow hides on the purchased tab.
        HostTables.Panels[(typeof(BestItemsWindow), "_totalValueTMP")] = "totalValuePanel";
        // A save-slot card shows either the saved game's details or the new game button.
        foreach (string field in new[] { "_avatarImage", "_totalTimeTMP", "_playerNameTMP", "_playerLevelTMP", "_difficultyTMP", "_startGameButton", "_deleteSlotButton" })
            HostTables.Panels[(typeof(SaveSlotWindow), field)] = "_gameDataContainer";
        HostTables.Panels[(typeof(SaveSlotWindow), "_newGameButton")] = "_emptySlotContainer";
        // The inventory panel's buttons and the employee's details sit in the blocks the code shows and hides.
        foreach (string field in new[] { "lockButton", "estimateButton", "repairButton", "forgeButton", "_replicaButton", "trashButton", "_addToPersonalCollectionButton" })
            HostTables.Panels[(typeof(InfoPanelInventory), field)] = "buttonsBlock";
        foreach (string field in new[] { "employeeName", "employeeJob", "employeeDetails", "runningTaskBlock", "employeeButton" })
            HostTables.Panels[(typeof(TabletEmployeesSection), field)] = "employeeInfoBlock";
        // The choose-item panel is one object for auctions and encounters: its item text, stamps and
        // buttons serve both (each handler checks the section's mode).
        foreach ((string field, string auction) in new[] { ("chooseItemButton", "sellOnAuctionButton"), ("infoButton", "infoButton"),
            ("itemDescriptionText", "itemDescriptionText"), ("stampsContainer", "stampsContainer") })
            HostTables.Shared[(typeof(InfoPanelItemForEncounter), field)] = auction;
        // The counter's buttons, which the shop table skins, are the offer display's.
        foreach ((string field, string button) in new[] { ("vButton", "dealButton"), ("xButton", "nopeButton"),
            ("arrowUpButton", "arrowButtonUp"), ("arrowDownButton", "arrowButtonDown") })
            HostTables.Shared[(typeof(ShopTable), field)] = "MainGameCanvas.counterOfferDisplay." + button;
    }

    static void FillAnimators()
    {
        AnimatorTable director = Controller(typeof(MainGameDirector), "Idle");
        State(director, "StartDay", "StartDay").Behaviours.Add(typeof(MGD_StartDay));
        State(director, "MainGame", "MainGame").Behaviours.Add(typeof(MGD_MainGame));
        State(director, "EndDay", "EndDay").Behaviours.Add(typeof(MGD_EndDay));

        AnimatorTable startDay = Controller(typeof(StartDayCanvas), "Hidden");
        State(startDay, "ShowNewspaper", "ShowNewspaper", null, 0.5f, E(0.5f, "ExecuteStartDay"));
        State(startDay, "HideNewspaper", "HideNewspaper", "Hidden", 0.5f, E(0.4f, "OpenShop"));
        startDay.States["ShowNewspaper"].Visible.AddRange(new[] { "newspaperAdList", "Button[0]" });

        // DialogueManager shares this Animator and reads Speech, WhatUDo, EndTradeByCustomer, LastCall.
        AnimatorTable counter = Controller(typeof(MainGameCanvas), "Closed");
        State(counter, "Open", "Open", null, 0.5f, E(0.5f, "InitializeCustomerQueue"));
        State(counter, "CustomerTalk", "CustomerTalk", "Speech", 0.5f, E(0.4f, "ActivateFirstCustomer"));
        State(counter, null, "Speech");
        State(counter, "ScanItem", "LetsSee", null, 0.5f, E(0f, "LetsSee"));
        State(counter, "ScanExit", "WhatUDo", null, 0.5f, E(0f, "WannaTrade"));
        // Closing the tablet at "What do you think?" (TabletCanvas.CloseTablet) asks for WhatUDo again.
        counter.Triggers["WhatUDo:ScanExit"] = "WhatUDo";
        State(counter, "LetsTrade", "Trade", null, 0.5f, E(0f, "InitializeTrade"));
        State(counter, "LastCall", "LastCall");
        // The brainwashed customer haggles afresh: a new Trade.
        State(counter, "Brainwash", "Brainwash", null, 0.5f, E(0.5f, "InitializeTrade"));
        State(counter, "EndTradeByCustomer", "EndTradeByCustomer", null, 0.5f, E(0f, "EndTradeByCustomer"));
        State(counter, "EndTrade", "EndTrade", null, 0.5f, E(0f, "EndTrade"));
        State(counter, "NextPlease", "NextPlease", null, 0.5f, E(0.5f, "NextCustomer"));
        counter.Triggers["NoMoreCustomers"] = "Closed";
        // The customer stands at the counter from their first words to their last.
        foreach (string talk in new[] { "Speech", "LetsSee", "WhatUDo", "Trade", "LastCall", "Brainwash", "EndTradeByCustomer" })
            counter.States[talk].Visible.Add("customerBaloon.Button[0]");
        // The trade details and the offer display slide in for the haggling. The display's Deal and
        // No deal buttons (and their keys) work while haggling, its arrows until the last call.
        foreach (string trade in new[] { "Trade", "LastCall", "Brainwash", "EndTradeByCustomer" })
            counter.States[trade].Visible.AddRange(new[] { "counterOfferDisplay", "tradeDetails" });
        foreach (string trade in new[] { "Trade", "LastCall", "Brainwash" })
            counter.States[trade].Interactable.AddRange(new[] { "counterOfferDisplay.dealButton", "counterOfferDisplay.nopeButton" });
        foreach (string trade in new[] { "Trade", "Brainwash" })
            counter.States[trade].Interactable.AddRange(new[] { "counterOfferDisplay.arrowButtonUp", "counterOfferDisplay.arrowButtonDown" });

        AnimatorTable endDay = Controller(typeof(EndDayCanvas), "Hidden");
        State(endDay, "startEndDay", "ShowEndDay", null, 0.5f, E(0.5f, "ShowEndDay"));
        State(endDay, "finishEndDay", "FinishEndDay", "Hidden", 0.5f, E(0.4f, "GoToNextDay"));
        State(endDay, "endGame", "EndGame", null, 0.5f, E(0.5f, "EndGame"));
        // The end-game clip takes the tablet on the table away; it is back when the day goes on.
        foreach (string state in new[] { "Hidden", "ShowEndDay", "FinishEndDay" })
            endDay.States[state].Show.Add("tabletCanvas.TabletOnTheTable[1]");

        AnimatorTable fader = Controller(typeof(FaderCanvas), "Idle");
        State(fader, "Fade", "Fade", "Idle", 1f, E(0.5f, "ActivateReadyToGo"), E(1f, "Deactivate"));

        AnimatorTable windows = Controller(typeof(AllWindowsCanvas), "AllHidden");
        windows.Triggers["WindowClose"] = "AllHidden";
        foreach (string window in new[] { "GenericWindow", "GameServicesWindow", "EndTradeWindow", "HireEmployeeAdWindow",
            "AuctionAdWindow", "AuctionSellFakeItemWindow", "EndAuctionWindow", "StartDayWindow", "QuitWindow", "OptionsWindow",
            "ResolveEffectWindow", "BaseItemDetailsWindow", "TrophyHallItemDetailsWindow", "MyHomeFullscreenOptionsWindow",
            "GameStatsWindow", "CrossPromoWindow", "GDPRWindow" })
            State(windows, window, window);
        // Each clip scales its window up (the windows stay active: the code initializes them right
        // after the trigger); AllHidden scales them all down.
        foreach ((string state, string window) in new[] { ("GenericWindow", "genericWindow"), ("GameServicesWindow", "gameServicesWindow"),
            ("EndTradeWindow", "endTradeWindow"), ("HireEmployeeAdWindow", "hireEmployeeAdWindow"), ("AuctionAdWindow", "auctionAdWindow"),
            ("AuctionSellFakeItemWindow", "auctionSellFakeItemWindow"), ("EndAuctionWindow", "endAuctionWindow"), ("StartDayWindow", "startDayWindow"),
            ("QuitWindow", "quitGameWindow"), ("OptionsWindow", "optionsWindow"), ("ResolveEffectWindow", "resolveEffectWindow"),
            ("BaseItemDetailsWindow", "baseItemDetailsWindow"), ("TrophyHallItemDetailsWindow", "trophyHallItemDetailsWindow"),
            ("MyHomeFullscreenOptionsWindow", "myHomeFullscreenOptionsWindow"), ("GameStatsWindow", "gameStatsWindow"),
            ("CrossPromoWindow", "crossPromoWindow"), ("GDPRWindow", "GDPRWindow[0]") })
            windows.States[state].Visible.Add(window);
        // A window that shows covers the screens under it: its panel takes their clicks.
        var shownWindows = windows.States.Values.SelectMany(s => s.Visible).Select(window => (typeof(AllWindowsCanvas), window)).ToList();
        foreach (Type under in new[] { typeof(MainMenuCanvas), typeof(MainMenuDynamicCanvas), typeof(CharacterCreationCanvas), typeof(CharCreationDynamicCanvas),
            typeof(MainGameCanvas), typeof(StartDayCanvas), typeof(EndGameCanvas), typeof(TabletCanvas), typeof(AuctionCanvas),
            typeof(TrophyHallCanvas), typeof(TrophyHallDynamicCanvas), typeof(ItemCatalogueCanvas) })
        {
            if (!HostTables.CoveredBy.TryGetValue(under, out List<(Type, string)> over))
                HostTables.CoveredBy[under] = over = new List<(Type, string)>();
            over.AddRange(shownWindows);
        }

        AnimatorTable tablet = Controller(typeof(TabletCanvas), "TabletHidden");
        tablet.Triggers["CloseTablet"] = "TabletHidden";
        tablet.Triggers["goBack"] = "MainMenu";
        State(tablet, "OpenTablet", "OpenTablet");
        // The sections the code initializes before the trigger (items, employees, scans) stay active and
        // are scaled up by their state; the others are shown by their state (their OnEnable fills them).
        // Any open state can be closed by key.
        State(tablet, null, "TabletHidden");
        foreach ((string section, string[] shown) in new[] { ("MainMenu", new[] { "TabletSectionSelection[0]" }), ("Player", new[] { "TabletPlayerSection[2]" }),
            ("Employees", new string[0]), ("Items", new string[0]), ("Shop", new[] { "TabletShopSection[3]" }),
            ("Statistics", new[] { "TabletStatisticsSection[4]" }), ("World", new[] { "TabletWorldSection[5]" }), ("Bank", new[] { "TabletBankSection[6]" }),
            ("MyHome", new[] { "TabletMyHomeSection[7]" }), ("MyHomeFullscreen", new[] { "TabletMyHomeSection[7]", "myHomeFullscreen" }),
            ("MyHomeUpgrades", new[] { "TabletMyHomeSection[7]", "TabletMyHomeSection[7].MyHomeUpgradesUI[0]" }), ("ScanItem", new string[0]),
            ("ScanCustomer", new string[0]), ("ChooseItemForAuction", new string[0]), ("ChooseItemForEncounter", new string[0]),
            ("EndDayStatistics", new[] { "TabletStatisticsSection[4]" }) })
            State(tablet, "go" + section, section).Show.AddRange(shown);
        foreach ((string section, string shown) in new[] { ("Employees", "employeeSection"), ("Items", "itemsSection"), ("ScanItem", "scanItem"),
            ("ScanCustomer", "scanCustomer"), ("ChooseItemForAuction", "itemsSection"), ("ChooseItemForEncounter", "itemsSection") })
            tablet.States[section].Visible.Add(shown);
        foreach (AnimatorStateTable open in tablet.States.Values)
            if (open != tablet.States["TabletHidden"])
                open.Show.Add("ClosableTablet[8]");
        // The open tablet covers the customer's balloon choices.
        tablet.States["TabletHidden"].Visible.Add("mainGameCanvas.customerBaloon.dialogueChoiceButtonsBlock");
        // The sections kept active are scaled up by their states only, so the screen shows the current one.
        foreach ((string state, string section) in new[] { ("Items", "itemsSection"), ("ChooseItemForAuction", "itemsSection"),
            ("ChooseItemForEncounter", "itemsSection"), ("Employees", "employeeSection"), ("ScanItem", "scanItem"), ("ScanCustomer", "scanCustomer") })
            tablet.States[state].Visible.Add(section);
        // The home section's own buttons are covered by its upgrades view; the fullscreen view shows
        // the home without them or the back button.
        tablet.States["MyHome"].Visible.AddRange(new[] { "TabletMyHomeSection[7].Button[1]", "TabletMyHomeSection[7].Button[2]",
            "TabletMyHomeSection[7].Button[3]", "TabletMyHomeSection[7].Button[4]" });
        tablet.States["MyHomeUpgrades"].Visible.Add("TabletMyHomeSection[7].Button[4]");
        // Back from the home's fullscreen and upgrades views goes to the home section, from an
        // inventory item's scan to the items.
        tablet.Triggers["MyHomeFullscreen:goBack"] = "MyHome";
        tablet.Triggers["MyHomeUpgrades:goBack"] = "MyHome";
        tablet.Triggers["ScanItem:goBack"] = "Items";

        // Each state shows its screen (their OnEnable starts the key watchers); Hidden shows none.
        // The storage auction stays active (AuctionStorage.Initialize finds its item blocks right
        // after the trigger): its state scales it up and enables it, which starts its key watchers.
        AnimatorTable auctions = Controller(typeof(AuctionCanvas), "Hidden");
        State(auctions, "auctionBuySelection", "AuctionBuySelection").Show.Add("auctionBuySelection");
        State(auctions, "startAuctionBuy", "AuctionBuy").Show.Add("auctionBuy");
        auctions.Triggers["endAuctionBuy"] = "AuctionBuySelection";
        AnimatorStateTable storage = State(auctions, "storageAuction", "StorageAuction");
        storage.Visible.Add("storageAuction");
        storage.Enabled.Add("storageAuction");
        State(auctions, "auctionSell", "AuctionSell").Show.Add("auctionSell");
        auctions.Triggers["exit"] = "Hidden";

        // Each bid restarts the clip: the computer bidders bid at the checkpoint Auction drew
        // (1-5) or later; when nobody bids by its end the auction is gone to the last bidder.
        foreach (Type type in new[] { typeof(AuctionBuy), typeof(AuctionSell), typeof(AuctionStorage) })
        {
            AnimatorTable auction = Controller(type, "Idle");
            auction.Triggers["Bid:bid"] = "Bid";
            State(auction, "bid", "Bid", null, 5f, E(0.05f, "ResetActionAlreadyCalled"),
                E(0.8f, "CustomerBidCheckpoint", 1), E(1.6f, "CustomerBidCheckpoint", 2), E(2.4f, "CustomerBidCheckpoint", 3),
                E(3.2f, "CustomerBidCheckpoint", 4), E(4f, "CustomerBidCheckpoint", 5),
                E(4.5f, "DisableBidButton"), E(5f, "EndAuction"));
        }
        State(HostTables.Animators[typeof(AuctionStorage)], "storageOpen", "StorageOpen", "Idle", 0.5f, E(0.5f, "EnableBidButton"));

        AnimatorTable save = Controller(typeof(SaveAnimationCanvas), "Idle");
        State(save, "executeAnimation", "SaveAnimation", "Idle", 1f);

        // One window per tab, in TrophyHallTab's order; the tab buttons step as ActiveTab does.
        AnimatorTable trophyHall = Controller(typeof(TrophyHallCanvas), "BestSold");
        State(trophyHall, null, "BestPurchased");
        State(trophyHall, null, "PersonalCollection");
        trophyHall.Triggers["BestSold:NextTab"] = "BestPurchased";
        trophyHall.Triggers["BestPurchased:PrevTab"] = "BestSold";
        trophyHall.Triggers["BestPurchased:NextTab"] = "PersonalCollection";
        trophyHall.Triggers["PersonalCollection:PrevTab"] = "BestPurchased";
        trophyHall.States["BestSold"].Visible.Add("BestItemsWindow[0]");
        trophyHall.States["BestPurchased"].Visible.Add("BestItemsWindow[1]");
        trophyHall.States["PersonalCollection"].Visible.Add("PersonalCollectionWindow[2]");
    }

    static SceneTable Scene(LevelManager.SceneNames name, params Type[] roots)
    {
        SceneTable scene = new SceneTable();
        scene.Roots.AddRange(roots);
        scene.Roots.Add(typeof(UnityEngine.EventSystems.EventSystem));
        HostTables.Scenes[name.ToString()] = scene;
        return scene;
    }

    /// <summary>
    /// A list or array field: its elements. Any other field: children of the object it gets.
    /// No field (null): children of the component's own object, ahead of its field children.
    /// </summary>
    static void Elements(SceneTable scene, Type type, string field, Type element, int count)
    {
        Type[] elements = new Type[count];
        Array.Fill(elements, element);
        Elements(scene, type, field, elements);
    }

    static void Elements(SceneTable scene, Type type, string field, params Type[] elements)
    {
        scene.Elements[(type, field)] = new List<Type>(elements);
    }

    static void Companions(Type companion, params Type[] types)
    {
        foreach (Type type in types)
        {
            if (!HostTables.Companions.TryGetValue(type, out List<Type> list))
                HostTables.Companions[type] = list = new List<Type>();
            list.Add(companion);
        }
    }

    static void On(Type type, string field, params Type[] components) => HostTables.FieldComponents[(type, field)] = new List<Type>(components);

    static void On(Type type, string[] fields, params Type[] components)
    {
        foreach (string field in fields)
            On(type, field, components);
    }

    static AnimatorTable Controller(Type type, string defaultState)
    {
        AnimatorTable table = new AnimatorTable { DefaultState = defaultState };
        table.States[defaultState] = new AnimatorStateTable();
        HostTables.Animators[type] = table;
        return table;
    }

    /// <summary>A state, entered by the trigger (if any), with its clip's events in time order.</summary>
    static AnimatorStateTable State(AnimatorTable table, string trigger, string state, string next = null, float length = 0.5f, params AnimationEventTable[] events)
    {
        AnimatorStateTable s = new AnimatorStateTable { Length = length, Next = next };
        s.Events.AddRange(events);
        table.States[state] = s;
        if (trigger != null)
            table.Triggers[trigger] = state;
        return s;
    }

    static AnimationEventTable E(float time, string method, object argument = null) =>
        new AnimationEventTable { Time = time, Method = method, Argument = argument };
}
