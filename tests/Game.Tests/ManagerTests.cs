/*
 * Drives a GameSession through scripted clicks and direct game calls, then checks two managers.
 * The music AudioSource's clip name must follow the menu, the credits, the district, the auction
 * and a change of shop. On an Android session, pressing share must write one screenshot into the
 * session's data path and log a share sheet line that names it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The managers (issue 7): music, sharing.</summary>
public class ManagerTests
{
    [Fact]
    public void MusicSwitchesTrackWithTheMoment()
    {
        using var s = new GameSession();
        // The same AudioSource reference is read after every step, so each track change must
        // happen on this one source.
        AudioSource music = MusicManager.Instance.GetComponentInChildren<AudioSource>();
        Assert.Equal("MainMenu", music.clip.name);
        s.Do("click MainMenuCanvas.extraMenuButton\nclick MainMenuCanvas.CreditsButton\nwait 1");
        Assert.Equal("Credits", music.clip.name);
        s.Do("click CreditsCanvas.CloseButton\nwait 1\nclick MainMenuCanvas.mainMenuButton");
        Assert.Equal("MainMenu", music.clip.name);

        s.NewGame();
        var game = GameManager.Instance.Game;
        Assert.Equal("District_" + game.Shop.BaseShop.District, music.clip.name);
        s.Do("click AuctionCanvas.InitializeAuctionBuySelection 4");
        Assert.Equal("Auction", music.clip.name);
        s.Do("click AuctionCanvas.ReadyToExit");
        Assert.Equal("District_" + game.Shop.BaseShop.District, music.clip.name);

        // Any shop in another district will do, so that buying it must change the track.
        BaseShop other = DatabaseManager.Instance.DataService.GetAllBaseShop().First(b => b.District != game.Shop.BaseShop.District);
        game.BuyShop(other);
        Assert.Equal("District_" + other.District, music.clip.name);
        Assert.True(music.isPlaying && music.loop);
    }

    [Fact]
    public void ShareOnMobileSavesAScreenshotAndHandsItToTheShareSheet()
    {
        using var s = new GameSession(platform: "Android");
        Assert.True(ShareManager.IsShareEnabled());
        // The consent window comes first on mobile, over the menu.
        List<string> logs = s.Logged("click GDPRWindow.ConsentButton true\nclick MainMenuDynamicCanvas.ShareButton");
        // Single fails on zero or several matches, so the share press must leave exactly one file
        // ending in _screenshot.png.
        string screenshot = Directory.GetFiles(s.DataPath, "*_screenshot.png").Single();
        Assert.Contains(logs, l => l.StartsWith("Share sheet: files [" + screenshot + "]") && l.Contains("Look at the shop I run"));
    }
}
