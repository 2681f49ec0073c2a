/*
 * Checks localized text through a GameSession: switching language in the options reloads the main
 * menu in Spanish, switching currency changes how amounts are formatted, and every text the game
 * data refers to is built and searched for the missing-key marker. The last test first shows what
 * that marker looks like, then starts a game so that choice descriptions which read game state can
 * be built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Localization;
using Xunit;


/// <summary>The texts: language and currency from the options, and the keys the data names.</summary>
public class TextTests
{
    /// <summary>ChangeLanguageButton in the main menu keeps the choice; the reloaded menu shows it.</summary>
    [Fact]
    public void SwitchingLanguageReloadsTheMenuInTheOtherLanguage()
    {
        using var session = new GameSession();
        // A quoted string in Screen is a visible label; the menu starts in English.
        Assert.Contains("\"Latest news\"", session.Screen());
        // The true argument is passed along with the click; wait 1 lets the menu reload before
        // cancel closes the options.
        session.Do("click MainMenuCanvas.OptionsButton\nclick OptionsWindow.ChangeLanguageButton true\nwait 1\nclick OptionsWindow.cancelButton");
        string screen = session.Screen();
        Assert.Contains("\"Últimas noticias\"", screen);
        Assert.DoesNotContain("Latest news", screen);
        Assert.Equal("Español", OptionsService.LocalizationId);
        Assert.Empty(session.Errors);
    }

    /// <summary>ChangeCurrencyButton changes the currency of amounts' texts.</summary>
    [Fact]
    public void CurrencySettingChangesAnAmountsText()
    {
        using var session = new GameSession();
        // Before any change, 1500 is formatted with a leading $ and a thousands comma.
        Assert.Equal("$1,500", LocalizationManager.Instance.GetLocalizedStringForCurrency(1500));
        session.Do("click MainMenuCanvas.OptionsButton\nclick OptionsWindow.ChangeCurrencyButton true");
        // Index 1 of the currency list is the one a single press moves to, as the CurrencyId check
        // shows.
        string currency = TextService.CURRENCY_LIST[1];
        Assert.Equal(1, OptionsService.CurrencyId);
        Assert.Contains("currencySelector \"" + currency + "\"", session.Screen());
        Assert.Equal(currency + "1,500", LocalizationManager.Instance.GetLocalizedStringForCurrency(1500));
        // Negative amounts put the minus sign before the currency sign.
        Assert.Equal("-" + currency + "1,234,567", LocalizationManager.Instance.GetLocalizedStringForCurrency(-1234567));
        Assert.Empty(session.Errors);
    }

    /// <summary>
    /// A missing key reports itself; none of the keys the data names (encounters, items, shops,
    /// effects, conditions, articles) is missing.
    /// </summary>
    [Fact]
    public void EveryKeyTheDataNamesResolves()
    {
        using var session = new GameSession();
        // A missing key comes back as this marker, which the final check searches for.
        Assert.Equal("[ERROR KEY: noSuchKey]", LocalizationManager.Instance.GetTextByKey("noSuchKey"));

        DataService data = DatabaseManager.Instance.DataService;
        // A started game is needed because choice descriptions are built from
        // GameManager.Instance.Game.
        GameSession.StartGame();
        var texts = new List<string>();
        foreach (Encounter encounter in data.GetAllEncounter())
            foreach (EncounterDialogue dialogue in encounter.DialogueList)
            {
                texts.Add(dialogue.LocalizationKey + "=" + dialogue.Description);
                texts.AddRange(dialogue.ChoiceList.Select(c => c.LocalizationKey + "=" + c.GetDescription(GameManager.Instance.Game)));
            }
        texts.AddRange(data.GetAllBaseItem().Select(x => x.Name));
        texts.AddRange(data.GetAllBaseShop().Select(x => x.Name));
        foreach (string table in new[] { "ItemContext", "ItemPersonality" })
            texts.AddRange(File.ReadAllLines(SaveService.GetDbFilesPath(table + ".csv")).Skip(1).Select(l => LocalizationManager.Instance.GetTextByKey(table.Replace("I", "i") + l.Split(',')[0])));
        // QUEST_ADD is left out of the effects checked.
        texts.AddRange(Enum.GetValues(typeof(Effect)).Cast<Effect>().Where(e => e != Effect.QUEST_ADD).Select(e => EffectMethods.GetDescription(e, 1, 1, "")));
        // Articles with ids 1 to 94 are built, and each one's title and description are joined.
        texts.AddRange(Enumerable.Range(1, 94).Select(id => new Article(id)).Select(a => a.Title + a.Description));
        texts.Add(NewspaperGeneratorService.GetLoseGameGracePeriodDailyTip().Description);
        // Daily tips with ids 1 to 28 are built in the same way.
        texts.AddRange(Enumerable.Range(1, 28).Select(id => new ArticleDailyTip(id)).Select(a => a.Title + a.Description));
        Assert.DoesNotContain(texts, t => t.Contains("[ERROR KEY"));
    }
}
