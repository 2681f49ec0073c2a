using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>The main menu's jobs (B1, B2, B5–B11, B13, C1, C5–C8; C2–C4 and B12 are tested with the sounds, texts and services), pressed as the buttons press them.</summary>
public class MenuTests
{
    /// <summary>What the commands print (Application.OpenURL prints the address).</summary>
    private static string Printed(GameSession game, string commands)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            game.Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>B1: the extra menu swaps the button sets (game services on mobile only), the main menu button swaps them back.</summary>
    [Fact]
    public void ExtraMenuSwapsTheButtonSets()
    {
        using (var game = new GameSession())
        {
            game.Do("click MainMenuCanvas.extraMenuButton");
            string extra = game.Screen();
            Assert.Contains("[button MainMenuCanvas.trophyHallButton]", extra);
            Assert.DoesNotContain("[button MainMenuCanvas.startGameButton]", extra);
            Assert.DoesNotContain("gameServicesButton", extra);
            game.Do("click MainMenuCanvas.mainMenuButton");
            Assert.Contains("[button MainMenuCanvas.startGameButton]", game.Screen());
            Assert.Empty(game.Errors);
        }
        using var mobile = new GameSession(platform: "Android");
        Assert.Contains("[button GDPRWindow.ConsentButton false]", mobile.Screen());
        mobile.Do("click GDPRWindow.ConsentButton true\nclick MainMenuCanvas.extraMenuButton");
        Assert.DoesNotContain("GDPRWindow", mobile.Screen());
        Assert.Contains("[button MainMenuCanvas.gameServicesButton]", mobile.Screen());
    }

    /// <summary>B2: the picker shows the saved slot; a corrupted slot with no backup warns and locks every slot's buttons until the warning is pressed.</summary>
    [Fact]
    public void SlotPickerShowsSlotsAndWarnsOfACorruptedOne()
    {
        using var game = new GameSession();
        Assert.True(SaveService.SaveGame(SaveSlotNumber.ONE, StartGame(), false));
        game.Do("click MainMenuCanvas.startGameButton");
        Assert.Contains("\"Tester\"", game.Screen());
        Assert.Contains("[button SaveSlotWindow[0]._startGameButton]", game.Screen());
        game.Do("click SaveSlotsCanvas._backButton");
        File.WriteAllText(Directory.GetFiles(game.DataPath, "savegame*").Single(), "broken");
        game.Do("click MainMenuCanvas.startGameButton");
        Assert.Equal(LoadResult.FAILURE, SaveService.LoadSaveSlot(SaveSlotNumber.ONE).LoadResult);
        Assert.Contains("[button SaveSlotWindow[0]._corruptedLoadWindow]", game.Screen());
        Assert.DoesNotContain("SaveSlotWindow._newGameButton", game.Screen());
        game.Do("click SaveSlotWindow._corruptedLoadWindow");
        Assert.DoesNotContain("_corruptedLoadWindow", game.Screen());
        Assert.Contains("[button SaveSlotWindow[0]._newGameButton]", game.Screen());
    }

    /// <summary>B6, C8: credits show after the fade and the close key closes them.</summary>
    [Fact]
    public void CreditsShowAndCloseByKey()
    {
        using var game = new GameSession();
        Assert.Null(game.Find<CreditsCanvas>());
        game.Do("click MainMenuCanvas.ExtraMenuButton\nclick MainMenuCanvas.CreditsButton\nwait 2");
        Assert.NotNull(game.Find<CreditsCanvas>());
        game.Do("key Escape\nwait 2");
        Assert.Null(game.Find<CreditsCanvas>());
        Assert.Empty(game.Errors);
    }

    /// <summary>B7, B9: the trophy hall and the catalogue load their scenes; the catalogue returns to the menu.</summary>
    [Fact]
    public void TrophyHallAndCatalogueLoadTheirScenes()
    {
        using var game = new GameSession();
        game.Do("click MainMenuCanvas.OnTrophyHallButtonPressed\nwait 2");
        Assert.Equal("AD_TrophyHall", Host.SceneName);
        Assert.NotNull(game.Find<TrophyHallCanvas>());
        game.Do("click LevelManager.LoadItemsCatalogue\nwait 2");
        Assert.Equal("AE_ItemsCatalogue", Host.SceneName);
        game.Do("click ItemCatalogueCanvas.MainMenuButton\nwait 2");
        Assert.Equal("AA_MainMenu", Host.SceneName);
        Assert.NotNull(game.Find<MainMenuCanvas>());
    }

    /// <summary>B7: the tab buttons step through the best sold, the best purchased and the personal collection, one window at a time.</summary>
    [Fact]
    public void TrophyHallShowsOneTabAtATime()
    {
        using var game = new GameSession();
        // The starting inventory counts as purchased.
        Game started = StartGame();
        GameManager.Instance.LifetimeStats.TrophyHallSold.Add(started.Shop.Inventory[0]);
        GameManager.Instance.LifetimeStats.AddTrophyHallPersonalCollectionInventoryItem(started.Shop.Inventory[1]);
        game.Do("click MainMenuCanvas.OnTrophyHallButtonPressed\nwait 2");
        string[] windows = { "BestItemsWindow[0]", "BestItemsWindow[1]", "PersonalCollectionWindow[2]" };
        foreach (string step in new[] { "", "_nextTabButton", "_nextTabButton", "_prevTabButton", "_prevTabButton" })
        {
            if (step != "")
                game.Do("click TrophyHallCanvas." + step + "\nwait 1");
            string shown = windows[(int)game.Find<TrophyHallCanvas>().ActiveTab - 1];
            Assert.All(windows, w => Assert.Equal(w == shown, game.Screen().Contains(w)));
        }
        Assert.Empty(game.Errors);
    }

    /// <summary>C1, C2, C8: Esc with nothing open shows the options; a volume step is kept for the next time they open.</summary>
    [Fact]
    public void OptionsOpenByKey()
    {
        using var game = new GameSession();
        Assert.DoesNotContain("optionsWindow", game.Screen());
        game.Do("key Escape");
        Assert.Contains("optionsWindow", game.Screen());
        game.Do("click VolumeRegulator.ChangeVolumeButton false\nkey Escape\nkey Escape");
        Assert.Contains("volumeSlider [slider 0.65]", game.Screen());
        Assert.Empty(game.Errors);
    }

    /// <summary>B5: the delete button asks first; OK deletes the slot's save.</summary>
    [Fact]
    public void DeleteSlotAsksThenDeletes()
    {
        using var game = new GameSession();
        Assert.True(SaveService.SaveGame(SaveSlotNumber.ONE, StartGame(), false));
        game.Do("click MainMenuCanvas.startGameButton");
        Assert.Contains("\"Tester\"", game.Screen());
        game.Do("click SaveSlotWindow._deleteSlotButton");
        Assert.Contains("Delete this save?", game.Screen());
        Assert.True(SaveService.SavegameExists(SaveSlotNumber.ONE));
        game.Do("click GenericWindow.button1");
        Assert.False(SaveService.SavegameExists(SaveSlotNumber.ONE));
        Assert.Equal(LoadResult.EMPTY, SaveService.LoadSaveSlot(SaveSlotNumber.ONE).LoadResult);
        Assert.Empty(game.Errors);
    }

    /// <summary>B7, B8: a personal collection item shows its details; the trash removes it and saves the stats at once.</summary>
    [Fact]
    public void TrophyHallRemovesFromPersonalCollection()
    {
        using var game = new GameSession();
        InventoryItem item = StartGame().Shop.Inventory[0];
        Assert.True(GameManager.Instance.LifetimeStats.AddTrophyHallPersonalCollectionInventoryItem(item));
        game.Do("click MainMenuCanvas.OnTrophyHallButtonPressed\nwait 2\nclick TrophyHallCanvas._nextTabButton\n" +
            "click TrophyHallCanvas._nextTabButton\nclick PersonalCollectionWindow._itemsAssets[0]");
        Assert.Contains("title \"" + item.Item.BaseItem.Name + "\"", game.Screen());
        game.Do("click TrophyHallItemDetailsWindow._trashButton\nclick TrophyHallItemDetailsWindow._deleteConfirmationWindowOkButton");
        Assert.Empty(GameManager.Instance.LifetimeStats.TrophyHallPersonalCollection);
        Assert.Empty(SaveService.LoadLifetimeStats().TrophyHallPersonalCollection);
        Assert.DoesNotContain("trophyHallItemDetailsWindow", game.Screen());
        Assert.Empty(game.Errors);
    }

    /// <summary>B9: the catalogue lists a category's items and shows an item's details.</summary>
    [Fact]
    public void CatalogueShowsItemDetails()
    {
        using var game = new GameSession();
        BaseItem shown = DatabaseManager.Instance.DataService.GetBaseItemByCategoryOrderById(ItemCategory.APPAREL).First();
        // Unlocked, as a purchase does: a locked item's cell can't be pressed.
        Field<System.Collections.Generic.List<int>>(GameManager.Instance.LifetimeStats, "unlockedBaseItemList").Add(shown.Id);
        game.Do("click MainMenuCanvas.extraMenuButton\nclick MainMenuCanvas.ItemsCatalogueButton\nwait 1\nclick ItemCatalogueCanvas.CategoryTabButton APPAREL\nclick ItemAssetCatalogue.ButtonPressed");
        Assert.Contains("title \"" + shown.Name + "\"", game.Screen());
        Assert.Empty(game.Errors);
    }

    /// <summary>B10, B11, B13: news (its button shows once the remote config arrives), the cross-promo window and the social links open their addresses.</summary>
    [Fact]
    public void LinksOpenTheirAddresses()
    {
        using var game = new GameSession();
        Assert.DoesNotContain("MainMenuCanvas.newsButton", game.Screen());
        game.Wait(2);
        Assert.Contains("[button MainMenuCanvas.newsButton]", game.Screen());
        Assert.Contains("OpenURL: " + RemoteConfigManager.Instance.MainMenuNewsURL, Printed(game, "click MainMenuCanvas.NewsButton"));
        Assert.Contains("OpenURL: " + GlobalConstants.STEAM_DEVELOPER_PAGE_URL, Printed(game, "click MainMenuDynamicCanvas.SteamButton"));
        // The cross-promo button shows once the promoted game is announced (its window already seen).
        OptionsService.IsCrossPromoWindowDismissedForAnnounce = true;
        typeof(RemoteConfigManager).GetField("dllReleaseStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(RemoteConfigManager.Instance, TelleFen.DLLReleaseStatus.ANNOUNCED);
        game.Do("wait 1\nclick MainMenuCanvas.crossPromoGameButton");
        Assert.Contains("crossPromoWindow", game.Screen());
        Assert.Contains("OpenURL: " + GlobalConstants.DLLStoreURL, Printed(game, "click CrossPromoWindow.CrossPromoButton"));
        Assert.DoesNotContain("crossPromoWindow", game.Screen());
        Assert.Empty(game.Errors);
    }

    /// <summary>C5: leaving fullscreen gives the smallest window, the next resolution a bigger one; each is shown after the reload.</summary>
    [Fact]
    public void ScreenModeAndResolutionAreApplied()
    {
        using var game = new GameSession();
        game.Do("click MainMenuCanvas.OptionsButton\nclick ScreenMode.fullscreenToggle\nwait 1");
        Assert.Equal((FullScreenMode.Windowed, 1024, 576), (Screen.fullScreenMode, Screen.width, Screen.height));
        game.Do("click ScreenMode.nextResolutionButton\nwait 1");
        GameResolution next = GameResolution.RES_1024_576 + 1;
        Assert.Equal((next.GetWidth(), next.GetHeight()), (Screen.width, Screen.height));
        Assert.Contains($"\"{next.GetWidth()} x {next.GetHeight()}\"", game.Screen());
        Assert.Empty(game.Errors);
    }

    /// <summary>C1, C6: the options' main menu button shows only in the game, and leads back to the menu.</summary>
    [Fact]
    public void OptionsLeadBackToTheMenuFromTheGame()
    {
        using var game = new GameSession();
        game.Do("click MainMenuCanvas.OptionsButton");
        Assert.DoesNotContain("OptionsWindow.mainMenuButton", game.Screen());
        game.Do("click OptionsWindow.cancelButton");
        StartGame();
        game.Do("click LevelManager.LoadMainGame\nwait 3\nclick TabletCanvas.OptionsButton");
        Assert.Contains("OptionsWindow.mainMenuButton", game.Screen());
        game.Do("click OptionsWindow.MainMenuButton\nwait 3");
        Assert.Equal("AA_MainMenu", Host.SceneName);
        Assert.NotNull(game.Find<MainMenuCanvas>());
    }

    /// <summary>C7: quit from the options asks, then quits.</summary>
    [Fact]
    public void QuitAsksThenQuits()
    {
        using var game = new GameSession();
        game.Do("click MainMenuCanvas.OptionsButton\nclick OptionsWindow.QuitButton");
        Assert.False(Application.QuitRequested);
        game.Do("click QuitGameWindow.QuitButton");
        Assert.True(Application.QuitRequested);
    }
}
