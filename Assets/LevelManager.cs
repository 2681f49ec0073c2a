using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton that opens the game's scenes; a load replaces the current scene, and only
/// the persistent managers carry over, but character creation opens on top of the main menu.
/// </summary>
public class LevelManager : MonoSingleton<LevelManager>
{
    /// <summary>
    /// Each member name is the name of its scene, since OptionsWindow compares the active scene's
    /// name with AA_MainMenu.ToString().
    /// </summary>
    public enum SceneNames
    {
        AA_MainMenu,
        AB_CharacterCreation,
        AC_MainGame,
        AD_TrophyHall,
        AE_ItemsCatalogue
    }

    public void LoadMainMenu()
    {
        LoadScene(SceneNames.AA_MainMenu);
    }

    /// <summary>
    /// The game is already in GameManager, started or loaded, when this is called.
    /// </summary>
    public void LoadMainGame()
    {
        LoadScene(SceneNames.AC_MainGame);
    }

    /// <summary>
    /// Opens character creation, where the new game itself is built. Over the main menu it is
    /// added on top, so the menu's save-slot picker hears its Back button and reopens.
    /// </summary>
    public void NewGame()
    {
        bool overMenu = SceneManager.GetActiveScene().name == SceneNames.AA_MainMenu.ToString();
        SceneManager.LoadScene(SceneNames.AB_CharacterCreation.ToString(), overMenu ? LoadSceneMode.Additive : LoadSceneMode.Single);
    }

    public void LoadTrophyHall()
    {
        LoadScene(SceneNames.AD_TrophyHall);
    }

    public void LoadItemsCatalogue()
    {
        LoadScene(SceneNames.AE_ItemsCatalogue);
    }

    /// <summary>
    /// Loads the active scene again, so its objects are rebuilt and read the current options.
    /// </summary>
    public void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void QuitRequest()
    {
        Application.Quit();
    }

    private void LoadScene(SceneNames sceneName)
    {
        SceneManager.LoadScene(sceneName.ToString());
    }
}
