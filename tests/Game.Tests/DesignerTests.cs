using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SQLite;
using UnityEngine;
using Xunit;

/// <summary>The designer scripts and editor tools (jobs G), run as a designer starts them.</summary>
public class DesignerTests
{
    /// <summary>G18: the name check passes the shipped rows and reports a broken row of the session's db copy.</summary>
    [Fact]
    public void GeneralityDatabaseTestReportsBrokenRows()
    {
        using var session = new GameSession(editor: true);
        string clean = string.Join("\n", session.Logged("add GeneralityDatabaseTest go=true"));
        Assert.Contains("Tested all generalities!", clean);
        Assert.DoesNotContain("trimmed", clean);
        Assert.DoesNotContain("occurred", clean);

        using (var db = new SQLiteConnection(Path.Combine(session.DataPath, GameSession.DbFile)))
        {
            db.Execute("UPDATE Generality SET Surname = ? WHERE Name = ?", "Smith ", "John");
            db.Execute("INSERT INTO Generality (Name, Surname, Gender) VALUES (?, ?, ?)", "Anna", "Brown", (int)Gender.M);
        }
        string broken = string.Join("\n", session.Logged("add GeneralityDatabaseTest go=true"));
        Assert.Contains("Surname -Smith - has to be trimmed", broken);
        Assert.Contains("Surname Brown occurred 2 times.", broken);
        Assert.Contains("Unisex names: Anna", broken);
    }

    /// <summary>G3: the simulator plays whole games to their end and tallies wins and losses.</summary>
    [Fact]
    public void GameSimulatorPlaysGamesToTheirEnd()
    {
        using var session = new GameSession(editor: true);
        // Sound trading, with no upgrades to drain the cash, lasts the whole game: the days ending is a win.
        string won = string.Join("\n", session.Logged("add GameSimulatorTest go=true UPGRADE_SKILL_THRESHOLD=0 UPGRADE_SHOP_THRESHOLD=0"));
        Assert.Contains("Cycle #1 ended at day 5040 with ending WIN_DAYS", won);
        Assert.Contains("Won: 1, Average days to win: 5,040 ||| Lost: 0", won);

        // Buying far above value and selling far below it ends in a loss, at a week's end with cash below zero.
        List<string> lost = session.Logged("add GameSimulatorTest go=true DEAL_THRESHOLD=-0.9");
        Match end = lost.Select(l => Regex.Match(l, @"^Game ended at day (\d+) with cash (-?\d+)$")).Single(m => m.Success);
        int day = int.Parse(end.Groups[1].Value);
        Assert.True(Utils.IsLastDayOfWeek(day));
        Assert.True(long.Parse(end.Groups[2].Value) < 0);
        Assert.Contains($"Cycle #1 ended at day {day} with ending LOSE_CASH", lost);
        Assert.Contains(lost, l => l.Contains($"Won: 0, Average days to win: 0 ||| Lost: 1, Average days to lose: {day:N0}"));
        Assert.Empty(session.Errors);
    }

    /// <summary>G2: continuing a saved game with the editor flag writes the save and the lifetime stats out as plain text.</summary>
    [Fact]
    public void ConvertSavegameWritesThePlainText()
    {
        using var session = new GameSession(editor: true, settings: "MainMenuCanvas.convertSavegame=true");
        // A new game, saved at its first day's start, then back to the menu.
        session.NewGame("Converted").Do("click AllWindowsCanvas.ShowOptionsWindow\nclick OptionsWindow.MainMenuButton");
        string plain = Path.Combine(session.DataPath, "savegame1.txt");
        Assert.True(File.Exists(Path.Combine(session.DataPath, "savegame1.dat")));
        Assert.False(File.Exists(plain));

        session.Do("click MainMenuCanvas.startGameButton\nclick SaveSlotWindow._startGameButton");
        Assert.Equal("Converted", JsonUtility.FromJson<global::Game>(File.ReadAllText(plain)).Player.Nickname);
        Assert.Equal(1, JsonUtility.FromJson<LifetimeStats>(File.ReadAllText(Path.Combine(session.DataPath, "lifetimeStats.txt"))).NumberOfGamesStarted);
    }

    /// <summary>G4–G17, G19, G20: each remaining designer script, added with small inspector values (a viewer
    /// with a button press), shows what only its run computes (log, screen, or a made object's name), with no error.</summary>
    [Theory]
    [InlineData("add MassiveAuctionBuyTest go=true numberOfIterations=20", @"Generated 20 auctions for progressionLevel BEGINNER \(2\)[\s\S]*averagePricePaid [1-9]")]
    [InlineData("add MassiveAuctionSellTest go=true numberOfIterations=20", @"Generated 20 items and sell auctions for progressionLevel BEGINNER \(2\)[\s\S]*averagePriceEarned [1-9]")]
    [InlineData("add MassiveAuctionStorageTest go=true numberOfIterations=20", @"Generated 20 storage auctions for progressionLevel APPRENTICE \(3\)[\s\S]*generatedItemCount [1-9]")]
    [InlineData("add MassiveCustomerEstimateTest go=true numberOfIterations=20", @"Generated 20 customer estimates for level NOVICE \(1\) and item price 10000!\nAverage estimate is [1-9]")]
    [InlineData("add MassiveCustomerQueueTest go=true numberOfIterations=20", @"Generated 20 days with average [1-4]\.\d{3} customers per day!")]
    [InlineData("add MassiveCustomerSkillTest go=true numberOfIterations=20", @"Generated 20 Customers for level NOVICE, difficulty NORMAL and bouncer level 0!\s+Customer Greed -?\d occurred")]
    [InlineData("add MassiveEncounterDayTest go=true daysToTest=100", @"Generated 100 days in district SUBURB with [1-9]\d* encounters")]
    [InlineData("add MassiveEncounterGenerationTest go=true encounterIdToTest=2001 numberOfIterations=5", @"Encounter 2001 occurred after an average of [\d.]+ days")]
    [InlineData("add MassiveEncounterTest go=true numberOfIterations=50", @"Generated 50 encounters![\s\S]*Id \d+ occurred [1-9]\d* times")]
    [InlineData("add MassiveEstimateTest go=true numberOfIterations=20", @"Generated 20 estimates for item price 10000 with rarity COMMON![\s\S]*Estimate [1-9]\d* occurred [1-9]")]
    [InlineData("add MassiveItemTest go=true numberOfIterations=50", @"Generated 50 items for progressionLevel NOVICE \(1\)![\s\S]*averagePrice [1-9]")]
    [InlineData("add MassiveItemFlavorTextTest go=true", @"Total time in ms: \d")]
    [InlineData("add MassiveItemSpriteTest go=true", @"Total base item are: [1-9]\d*\nItemSpriteTest ended with 0 defaultError\(s\) and 0 nullError\(s\)")]
    [InlineData("add EncounterDatabaseTest go=true", @"Total time in ms: \d")]
    [InlineData("add CustomerAppearanceTest\nclick CustomerAppearanceTest.ChangeHair true", @"hairIdText ""2""")]
    [InlineData("add ItemAppearanceTest\ntype ItemAppearanceTest.inputTextId 7\nclick ItemAppearanceTest.SearchItem", @"itemText ""7: Wristwatch""")]
    [InlineData("add GeneralityAppearanceTest\ntype GeneralityAppearanceTest.inputTextId 6\nclick GeneralityAppearanceTest.SearchGenerality", @"recordText ""Sara Bianchi - F""")]
    [InlineData("add TESTScroller useShortText=false", @"text ""dsadajd[^""]* asdias dsadajd")]
    [InlineData("add WIPIcon\nclick WIPIcon.ShowTooltip true", @"\(Clone\)")]
    public void DesignerScriptShowsItsResults(string commands, string pattern)
    {
        using var session = new GameSession(editor: true);
        string shown = string.Join("\n", session.Logged(commands)) + "\n" + session.Screen() + "\n"
            + string.Join("\n", Host.Roots().SelectMany(Names));
        Assert.Matches(pattern, shown);
        Assert.Empty(session.Errors);
    }

    /// <summary>The names of the object and all below it.</summary>
    private static IEnumerable<string> Names(GameObject go) =>
        go.transform.Cast<Transform>().SelectMany(t => Names(t.gameObject)).Prepend(go.name);
}
