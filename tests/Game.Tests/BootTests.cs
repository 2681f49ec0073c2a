using System.IO;
using Xunit;

public class BootTests
{
    /// <summary>A1: the start copies the database to the data folder and builds the main menu.</summary>
    [Fact]
    public void StartBuildsTheMainMenu()
    {
        using var game = new GameSession();
        Assert.True(File.Exists(Path.Combine(game.DataPath, GameSession.DbFile)));
        string screen = game.Screen();
        Assert.Contains("[scene AA_MainMenu]", screen);
        Assert.Contains("[button MainMenuCanvas.startGameButton]", screen);
        Assert.Contains("[button MainMenuCanvas.optionsButton]", screen);
        Assert.Contains("Latest news", screen);
        Assert.Empty(game.Errors);
    }
}
