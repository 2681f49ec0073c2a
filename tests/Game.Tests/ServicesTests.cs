/*
 * Plays platform service flows end to end through GameSession. On the default session, seven
 * completed days unlock DAYS_7 in Steam, the lifetime stats record it one check later, and the
 * week's scores are uploaded and matched in the logs. On Android sessions, the game services
 * window signs out and back in and uploads and restores a save, and the consent window stores its
 * answer and stays closed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Platform services (issue 9): achievements and leaderboards at the end of a week on the desktop
/// (Steam), sign-in, cloud saves and the consent window on mobile (Play Games).
/// </summary>
public class ServicesTests
{
    [Fact]
    public void EndOfTheFirstWeekSetsDays7AndPostsTheWeeksEarnings()
    {
        using var s = new GameSession();
        GameManager manager = GameManager.Instance;
        s.NewGame();
        var game = GameManager.Instance.Game;
        InventoryItem item = game.Shop.Inventory[0];
        // Selling for 5000 above the price paid makes the week's item earnings positive.
        game.Sell(item, item.Paid + 5000);

        // Days 1 to 6 complete without the lifetime stats recording DAYS_7.
        while (game.Day < 7)
        {
            manager.CompleteEndDay();
            Assert.False(manager.LifetimeStats.IsAchievementUnlocked(AchievementType.DAYS_7));
            manager.StartNewDay();
        }
        manager.CompleteEndDay();
        // The seventh CompleteEndDay is followed by half a second of session time before Steam is
        // asked.
        s.Wait(0.5f);
        SteamUserStats.GetAchievement("DAYS_7", out bool achieved);
        Assert.True(achieved);
        // Steam reports it set, so the next check records it in the lifetime stats.
        manager.StartNewDay();
        manager.CompleteEndDay();
        Assert.True(manager.LifetimeStats.IsAchievementUnlocked(AchievementType.DAYS_7));

        // The week's earnings and best sale went to their boards; each answer carries its score.
        long earnings = game.GameStats.GetStats(GameStatType.EARNINGS_ITEM).GameTotal;
        Assert.True(earnings > 0);
        Assert.Contains(s.Logs, l => l == "Uploading score (" + earnings + ") to Steam leaderboard (TOP_GROSSING_FIRST_4_WEEKS)");
        // Collects group 1 of every matching log line, sorted as strings, so the two lists compare
        // regardless of order.
        IEnumerable<string> Scores(string pattern) =>
            s.Logs.Select(l => Regex.Match(l, pattern)).Where(m => m.Success).Select(m => m.Groups[1].Value).OrderBy(x => x);
        Assert.Equal(4, Scores(@"^Uploading score \((\d+)\)").Count());
        // Four uploads are expected, and the posted lines must carry the same scores, one answer
        // per upload.
        Assert.Equal(Scores(@"^Uploading score \((\d+)\)"), Scores(@"^Posted Steam Leaderboard with id [1-9]\d* : Completed - 1 .* Score (\d+) "));
    }

    /// <summary>
    /// Gives the services a second of session time after the command, before the asserts read their
    /// state.
    /// </summary>
    private static void Press(GameSession s, string command)
    {
        s.Do(command);
        s.Wait(1);
    }

    [Fact]
    public void MobileSignOutAndInThenCloudRoundTrip()
    {
        using var s = new GameSession(platform: "Android");
        s.Do("click GDPRWindow.ConsentButton false");
        s.NewGame();
        var game = GameManager.Instance.Game;
        (int day, long cash) = (game.Day, game.Cash);
        LevelManager.Instance.LoadMainMenu();
        s.Wait(1);

        s.Do("click MainMenuCanvas.extraMenuButton\nclick MainMenuCanvas.GameServicesButton");
        GameServicesWindow window = s.Find<GameServicesWindow>();
        TextMeshProUGUI loginLabel = window.GetComponentsInChildren<Button>().First(b => b.name == "loginLogoutButton").GetComponentInChildren<TextMeshProUGUI>();
        // Signed in at start, as the social login option is on by default.
        Assert.Equal((true, "Log out"), (GameServicesManager.Instance.Authenticated, loginLabel.text));
        Press(s, "click GameServicesWindow.LoginLogoutButton");
        Assert.Equal((false, "Log in"), (GameServicesManager.Instance.Authenticated, loginLabel.text));
        Press(s, "click GameServicesWindow.LoginLogoutButton\nwait 2");
        Assert.Equal((true, "Log out"), (GameServicesManager.Instance.Authenticated, loginLabel.text));

        // The save is uploaded (true) and the local slot deleted, so only the later download
        // (false) can make slot ONE load OK again.
        Press(s, "click GameServicesWindow.CloudOperationButton true\nclick GameServicesOperationWindow.CloudConfirmationWindowOkButton");
        Assert.Contains("Operation completed.", s.Screen());
        SaveService.DeleteSavegame(SaveSlotNumber.ONE);
        Assert.Equal(LoadResult.EMPTY, SaveService.LoadSaveSlot(SaveSlotNumber.ONE).LoadResult);

        s.Do("click GameServicesOperationWindow.ServiceOperationCloseButton");
        Press(s, "click GameServicesWindow.CloudOperationButton false\nclick GameServicesOperationWindow.CloudConfirmationWindowOkButton");
        SaveSlot slot = SaveService.LoadSaveSlot(SaveSlotNumber.ONE);
        Assert.Equal(LoadResult.OK, slot.LoadResult);
        Assert.Equal((day, cash), (slot.Data.Day, slot.Data.Cash));
    }

    [Fact]
    public void ConsentWindowOnMobileStoresTheChoiceAndIsNotShownAgain()
    {
        using var s = new GameSession(platform: "Android");
        // On first launch the consent window is open and no answer is stored.
        Assert.False(AllWindowsCanvas.Instance.AreAllWindowsClosed);
        Assert.Null(OptionsService.AnalyticsConsent);

        s.Do("click GDPRWindow.ConsentButton true");
        Assert.True(OptionsService.AnalyticsConsent);
        Assert.True(AllWindowsCanvas.Instance.AreAllWindowsClosed);

        // Reloading the main menu must not reopen the window once an answer is stored.
        LevelManager.Instance.LoadMainMenu();
        s.Wait(1);
        Assert.True(AllWindowsCanvas.Instance.AreAllWindowsClosed);
    }
}
