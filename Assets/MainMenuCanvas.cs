/*
 * Drives the main menu scene and the switch between its two button sets. On Start it either
 * corrects a broken window resolution on Windows and reloads the scene, or loads lifetime stats,
 * starts three coroutines that wait on remote config values, shows the primary buttons and may
 * open the consent window. ShowMenu stores the visible set in isMainMenu so the cross-promo
 * coroutine can later show its button only on the primary set. Save slot choices come back through
 * CreateNewGame or LoadGame, and the credits canvas is stored by CreditsButton for
 * ExecuteAfterFade to activate after the fade.
 */
using System.Collections;
using TelleFen;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuCanvas : MonoBehaviour
{
    [SerializeField]
    private GameObject startGameButton;
    [SerializeField]
    private GameObject optionsButton;
    [SerializeField]
    private GameObject gameServicesButton;
    [SerializeField]
    private GameObject creditsButton;
    [SerializeField]
    private GameObject newsButton;
    [SerializeField]
    private GameObject trophyHallButton;
    [SerializeField]
    private GameObject itemsCatalogueButton;
    [SerializeField]
    private GameObject extraMenuButton;
    [SerializeField]
    private GameObject crossPromoGameButton;
    [SerializeField]
    private GameObject mainMenuButton;
    [SerializeField]
    private GameObject creditsCanvas;
    [SerializeField]
    private SaveSlotsCanvas _saveSlotCanvas;
    [SerializeField]
    private bool convertSavegame;
    
    /// <summary>
    /// True while the primary button set is shown; ShowCrossPromoWindow reads it so a late remote
    /// config answer does not reveal the promo button on the extra menu.
    /// </summary>
    private bool isMainMenu = true;
    /// <summary>
    /// Set by CreditsButton and read by ExecuteAfterFade, so it must be assigned before that method
    /// runs.
    /// </summary>
    private GameObject canvasToActivateAfterFade;

    private void Awake()
    {
        // These two listeners are added in code and cleared again in OnDestroy.
        startGameButton.GetComponent<Button>().onClick.AddListener(OnStartButtonPressed);
        trophyHallButton.GetComponent<Button>().onClick.AddListener(OnTrophyHallButtonPressed);
    }
    
    private void Start()
    {
        // The resolution check runs only on Windows; other platforms go straight to normal setup.
        if (Utils.IsWindowsPlatform() && GameResolutionMethods.IsResolutionBroken(Screen.width, Screen.height))
        {
            Debug.LogError($"Broken resolution found! Fixing...");
            // Width and height both come from the starting windowed resolution; the scene reload
            // runs Start again, and normal menu setup is skipped on this pass.
            Screen.SetResolution(GameResolutionMethods.GetWidth(GameResolutionMethods.GetStartingWindowedResolution()), GameResolutionMethods.GetHeight(GameResolutionMethods.GetStartingWindowedResolution()), FullScreenMode.Windowed);
            LevelManager.Instance.ReloadScene();
        } else
        {
            GameManager.Instance.LoadLifetimeStats();
            // All three coroutines poll remote config each frame and finish independently, so the
            // menu is usable before any value arrives.
            StartCoroutine(UpdateNewsURL());
            StartCoroutine(UpdateNewsMessage());
            StartCoroutine(ShowCrossPromoWindow());
            ShowMenu(true);
            ShowGDPRWindow();
        }
    }

    private void ShowMenu(bool mainMenu)
    {
        isMainMenu = mainMenu;
        startGameButton.SetActive(mainMenu);
        optionsButton.SetActive(mainMenu);
        newsButton.SetActive(mainMenu);
        extraMenuButton.SetActive(mainMenu);
        // With no RemoteConfigManager the status is NOT_ANNOUNCED, so the promo button stays
        // hidden until ShowCrossPromoWindow sees a different status.
        crossPromoGameButton.SetActive(mainMenu && GetPromoGameStatus() != DLLReleaseStatus.NOT_ANNOUNCED);
        
        itemsCatalogueButton.SetActive(!mainMenu);
        trophyHallButton.SetActive(!mainMenu);
        // Game services appear only on the extra menu and only on mobile platforms or targets.
        gameServicesButton.SetActive(!mainMenu && Utils.IsMobilePlatformOrTarget());
        creditsButton.SetActive(!mainMenu);
        mainMenuButton.SetActive(!mainMenu);
    }

    private void OnStartButtonPressed()
    {
        SoundManager.Instance.PlayMainMenuButtonSound();
        // Activating the save slot canvas runs its OnEnable, which reloads and redisplays every
        // slot.
        _saveSlotCanvas.gameObject.SetActive(true);
    }

    public void CreateNewGame(SaveSlot saveSlot)
    {
        // The slot number is stored before NewGame is called.
        GameManager.Instance.SaveSlotInUse = saveSlot.Number;
        LevelManager.Instance.NewGame();
    }

    public void LoadGame(SaveSlot saveSlot)
    {
        ExecuteContinue(saveSlot);
    }
    
    public void OptionsButton()
    {
        AllWindowsCanvas.Instance.ShowOptionsWindow();
    }

    public void GameServicesButton()
    {
        AllWindowsCanvas.Instance.ShowGameServicesWindow();
    }

    public void CreditsButton()
    {
        canvasToActivateAfterFade = creditsCanvas;
        // The button sound plays after the fade has been started.
        FaderCanvas.Instance.Fade(gameObject);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void NewsButton()
    {
        // A null or empty URL makes the button do nothing, without a sound.
        if (!string.IsNullOrEmpty(GetNewsURL()))
        {
            Application.OpenURL(GetNewsURL());
            SoundManager.Instance.PlayMainMenuButtonSound();
        }
    }

    public void CrossPromoGameButton()
    {
        AllWindowsCanvas.Instance.ShowCrossPromoWindow();
    }
    
    public void OnTrophyHallButtonPressed()
    {
        LevelManager.Instance.LoadTrophyHall();
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void ItemsCatalogueButton()
    {
        LevelManager.Instance.LoadItemsCatalogue();
        SoundManager.Instance.PlayMainMenuButtonSound();
    }
    
    public void ExtraMenuButton()
    {
        ShowMenu(false);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void MainMenuButton()
    {
        ShowMenu(true);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    private void ShowGDPRWindow()
    {
        // On PC the consent window is never shown.
        if (Utils.IsWindowsPlatformOrTarget())
        {
            Debug.Log("Playing on PC, skipping consent window");
            return;
        }

        // Null means consent was never asked; any stored answer, granted or refused, skips the
        // window.
        if (OptionsService.AnalyticsConsent != null)
        {
            Debug.Log("Consent already asked: " + OptionsService.AnalyticsConsent);
            return;
        }
        
        AllWindowsCanvas.Instance.ShowGDPRWindow();
    }
    
    public void ExecuteContinue(SaveSlot saveSlot)
    {
        // Plain-text conversion happens only in the editor with the inspector flag set, and before
        // the save is loaded.
        if (Application.isEditor && convertSavegame) SaveService.ConvertSavegameInPlainText(saveSlot.Number);
        GameManager.Instance.LoadGame(saveSlot);
        LevelManager.Instance.LoadMainGame();
    }
    
    private IEnumerator UpdateNewsURL()
    {
        // The news button stays unclickable until a non-empty URL is available.
        newsButton.GetComponent<Button>().interactable = false;
        yield return new WaitUntil(() => !string.IsNullOrEmpty(GetNewsURL()));
        newsButton.GetComponent<Button>().interactable = true;
    }

    private IEnumerator UpdateNewsMessage()
    {
        // The scrolling text first shows only the localized heading; once a message arrives it is
        // reinitialized as heading, " - ", message, e.g. "Latest news - X" for message "X".
        newsButton.GetComponentInChildren<ContinuousScrollingText>().Initialize(LocalizationManager.Instance.GetTextByKey("latestNews"), false);
        yield return new WaitUntil(() => !string.IsNullOrEmpty(GetNewsReleaseMessage()));
        newsButton.GetComponentInChildren<ContinuousScrollingText>().Initialize(LocalizationManager.Instance.GetTextByKey("latestNews") + " - " + GetNewsReleaseMessage(), true);
    }
    
    private IEnumerator ShowCrossPromoWindow()
    {
        // If the status never leaves NOT_ANNOUNCED, this coroutine waits indefinitely and the
        // promo button stays hidden.
        yield return new WaitUntil(() => GetPromoGameStatus() != DLLReleaseStatus.NOT_ANNOUNCED);
        DLLReleaseStatus promoGameStatus = GetPromoGameStatus();
        // Announce and release each auto-open the window at most once per flag, so a game seen
        // first as announced and then as released opens it twice in total.
        if (promoGameStatus == DLLReleaseStatus.RELEASED && !OptionsService.IsCrossPromoWindowDismissedForRelease)
        {
            AllWindowsCanvas.Instance.ShowCrossPromoWindow();
            OptionsService.IsCrossPromoWindowDismissedForRelease = true;
        }
        else if (promoGameStatus == DLLReleaseStatus.ANNOUNCED && !OptionsService.IsCrossPromoWindowDismissedForAnnounce)
        {
            AllWindowsCanvas.Instance.ShowCrossPromoWindow();
            OptionsService.IsCrossPromoWindowDismissedForAnnounce = true;
        }
        
        // The promo button is revealed only if the primary button set is currently showing.
        crossPromoGameButton.SetActive(isMainMenu);
    }

    private void OnDisable()
    {
        StopCoroutine(UpdateNewsURL());
        StopCoroutine(UpdateNewsMessage());
        StopCoroutine(ShowCrossPromoWindow());
    }

    private void OnDestroy()
    {
        // Clears the listeners added in Awake.
        startGameButton.GetComponent<Button>().onClick.RemoveAllListeners();
        trophyHallButton.GetComponent<Button>().onClick.RemoveAllListeners();
        
        StopCoroutine(UpdateNewsURL());
        StopCoroutine(UpdateNewsMessage());
        StopCoroutine(ShowCrossPromoWindow());
    }

    private string GetNewsURL()
    {
        // Without a RemoteConfigManager null is returned, which the callers treat like an empty
        // URL.
        if (RemoteConfigManager.Instance != null)
        {
            return RemoteConfigManager.Instance.MainMenuNewsURL;
        }
        else
        {
            return null;
        }
    }
    
    private string GetNewsReleaseMessage()
    {
        if (RemoteConfigManager.Instance != null)
        {
            return RemoteConfigManager.Instance.AvailableRelease.GetMessage();
        }
        else
        {
            return null;
        }
    }
    
    private DLLReleaseStatus GetPromoGameStatus()
    {
        if (RemoteConfigManager.Instance != null)
        {
            return RemoteConfigManager.Instance.GetDLLReleaseStatus;
        }
        else
        {
            // A missing RemoteConfigManager counts as not announced, keeping the promo button
            // hidden.
            return DLLReleaseStatus.NOT_ANNOUNCED;
        }
    }

    private void ExecuteAfterFade()
    {
        // Activates the canvas stored by CreditsButton.
        canvasToActivateAfterFade.SetActive(true);
    }
}
