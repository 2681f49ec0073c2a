using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The managers (issue 7): scene changes, the asset
/// rules, remote config, sounds and music, sharing.
/// </summary>
public class ManagerTests
{
    /// <summary>Slot one, a named character, the main game's first frames.</summary>
    internal static void NewGame(GameSession s)
    {
        s.Find<MainMenuCanvas>().CreateNewGame(SaveService.GetAllSaveSlots()[0]);
        s.Wait(1);
        s.Do("type CharacterCreationCanvas.characterName Bob\nclick CharacterCreationCanvas.StartButton\nwait 3");
    }

    [Fact]
    public void SceneChangesKeepThePersistentManagers()
    {
        using var s = new GameSession();
        Component[] managers = { GameManager.Instance, LevelManager.Instance, SoundManager.Instance, MusicManager.Instance,
            AssetBundleManager.Instance, RemoteConfigManager.Instance, GameServicesManager.Instance, DatabaseManager.Instance };

        s.Do("click MainMenuCanvas.OnTrophyHallButtonPressed\nwait 1");
        Assert.Equal(LevelManager.SceneNames.AD_TrophyHall.ToString(), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        LevelManager.Instance.LoadMainMenu();
        s.Wait(1);
        Assert.NotNull(s.Find<MainMenuCanvas>());

        Component[] after = { GameManager.Instance, LevelManager.Instance, SoundManager.Instance, MusicManager.Instance,
            AssetBundleManager.Instance, RemoteConfigManager.Instance, GameServicesManager.Instance, DatabaseManager.Instance };
        Assert.Equal(managers, after);
        foreach (Component manager in managers)
            Assert.Single(Object.FindObjectsOfType<Component>(), c => c.GetType() == manager.GetType());
    }

    [Fact]
    public void AssetRulesStayInTheirRanges()
    {
        // Money tiers: 1 at zero, 18 at the top, never going down, every id reached.
        var tiers = new List<int>();
        for (long price = 0; price < 100_000_000_000L; price = price * 11 / 10 + 1)
            tiers.Add(AssetBundleManager.GetMoneyTierId(price));
        Assert.Equal(1, tiers.First());
        Assert.Equal(18, tiers.Last());
        Assert.True(tiers.Zip(tiers.Skip(1), (a, b) => a <= b).All(x => x));
        Assert.Equal(Enumerable.Range(1, 18), tiers.Distinct());

        // Customer looks: ids from 1, the dress drawn within its own body's count.
        foreach (Gender gender in new[] { Gender.M, Gender.F })
        {
            int[] dresses = gender == Gender.F ? AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE : AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE;
            var bodies = new HashSet<int>();
            for (int i = 0; i < 1000; i++)
            {
                int body = AssetBundleManager.GetRandomCustomerBodyId(gender);
                Assert.InRange(body, 1, dresses.Length);
                bodies.Add(body);
                Assert.InRange(AssetBundleManager.GetRandomCustomerDressId(gender, body), 1, dresses[body - 1]);
                Assert.InRange(AssetBundleManager.GetRandomCustomerFaceId(gender), 1, 80);
                Assert.InRange(AssetBundleManager.GetRandomCustomerHairId(gender), 1, 80);
            }
            Assert.Equal(dresses.Length, bodies.Count);
        }
    }

    [Fact]
    public void RemoteConfigArrivesAfterStartAndEnablesTheNewsButton()
    {
        using var s = new GameSession();
        Assert.Equal("", RemoteConfigManager.Instance.MainMenuNewsURL);
        Assert.DoesNotContain("MainMenuCanvas.newsButton", s.Screen());

        s.Wait(2);
        Assert.Equal("https://studio.example", RemoteConfigManager.Instance.MainMenuNewsURL);
        Assert.Contains("MainMenuCanvas.newsButton", s.Screen());
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void SoundsAndMusicPlayAtTheirOptionVolumes()
    {
        using var s = new GameSession();
        s.Do("click MainMenuCanvas.OptionsButton");
        foreach (VolumeRegulator regulator in s.Find<OptionsWindow>().GetComponentsInChildren<VolumeRegulator>())
            regulator.ChangeVolumeButton(false);
        s.Wait(0.5f);

        Assert.NotEqual(1f, OptionsService.EffectsVolume);
        Assert.Equal(OptionsService.EffectsVolume, SoundManager.Instance.GetComponentInChildren<AudioSource>().volume);
        Assert.Equal(OptionsService.MusicVolume, MusicManager.Instance.GetComponentInChildren<AudioSource>().volume);
    }

    [Fact]
    public void MusicSwitchesTrackWithTheMoment()
    {
        using var s = new GameSession();
        AudioSource music = MusicManager.Instance.GetComponentInChildren<AudioSource>();
        Assert.Equal("MainMenu", music.clip.name);
        s.Do("click MainMenuCanvas.extraMenuButton\nclick MainMenuCanvas.CreditsButton\nwait 1");
        Assert.Equal("Credits", music.clip.name);
        s.Do("click CreditsCanvas.CloseButton\nwait 1");
        Assert.Equal("MainMenu", music.clip.name);

        NewGame(s);
        var game = GameManager.Instance.Game;
        Assert.Equal("District_" + game.Shop.BaseShop.District, music.clip.name);
        s.Do("click AuctionCanvas.InitializeAuctionBuySelection 4");
        Assert.Equal("Auction", music.clip.name);
        s.Do("click AuctionCanvas.ReadyToExit");
        Assert.Equal("District_" + game.Shop.BaseShop.District, music.clip.name);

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
        var logs = new List<string>();
        Application.logMessageReceived += (text, trace, type) => logs.Add(text);

        s.Do("click MainMenuDynamicCanvas.ShareButton");
        string screenshot = Directory.GetFiles(s.DataPath, "*_screenshot.png").Single();
        Assert.Contains(logs, l => l.StartsWith("Share sheet: files [" + screenshot + "]") && l.Contains("Look at the shop I run"));
    }
}
