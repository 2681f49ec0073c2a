/*
 * Shows the end-of-game screen for one ending. Initialize picks the music, background, description
 * and visible buttons and avatar layers from the EndGameType. The buttons start a new game, go to
 * the main menu, show statistics, open the store page, or continue in infinite mode. Continuing
 * fades through FaderCanvas, which then calls ExecuteAfterFade to hide this canvas and let the
 * end-day canvas finish.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndGameCanvas : MonoBehaviour
{
    [SerializeField]
    private Image backgroundImage;
    [SerializeField]
    private TextMeshProUGUI description;
    [SerializeField]
    private GameObject endGameButtonsBlock;
    [SerializeField]
    private GameObject justOneMoreDayButton;
    [SerializeField]
    private GameObject endDemoButtonsBlock;
    [SerializeField]
    private GameObject avatar;
    [SerializeField]
    private GameObject avatarDirt;
    [SerializeField]
    private EndDayCanvas endDayCanvas;

    public void Initialize(EndGameType endGameType)
    {
        // NONE is rejected with a logged error and nothing is changed, so the canvas keeps
        // whatever it showed before.
        if (endGameType == EndGameType.NONE)
        {
            Debug.LogError("Initializing EndGameCanvas with EndGameType NONE!");
            return;
        }

        SetEndGameMusic(endGameType);
        backgroundImage.sprite = AssetBundleManager.Instance.GetEndGameBackgroundImage(endGameType);
        // The description's number is the win threshold: CASH_TO_WIN for WIN_CASH, DAYS_TO_WIN for
        // WIN_DAYS, and 0 for other endings.
        description.text = TextService.GetEndGameDescription(endGameType, GetEndGameValueParameter(endGameType));

        // DEMO shows only the demo buttons; every other ending shows the end-game block, and only
        // the two win endings add the one-more-day button.
        endGameButtonsBlock.SetActive(endGameType != EndGameType.DEMO);
        justOneMoreDayButton.SetActive(endGameType == EndGameType.WIN_CASH || endGameType == EndGameType.WIN_DAYS);
        endDemoButtonsBlock.SetActive(endGameType == EndGameType.DEMO);

        avatar.GetComponent<Image>().sprite = AssetBundleManager.Instance.GetAvatarFullImage(GameManager.Instance.Game.Player.AvatarId);
        avatar.SetActive(endGameType != EndGameType.DEMO);
        // The dirt overlay uses the BAD condition layer sprite and is shown only for a LOSE_CASH
        // ending.
        avatarDirt.GetComponent<Image>().sprite = AssetBundleManager.Instance.GetConditionLayerSprite(ItemConditionMethods.GetLayerSpriteName(ItemCondition.BAD));
        avatarDirt.SetActive(endGameType == EndGameType.LOSE_CASH);
    }

    private void SetEndGameMusic(EndGameType endGameType)
    {
        switch (endGameType)
        {
            case EndGameType.WIN_CASH:
            case EndGameType.WIN_DAYS:
            // The demo ending shares the win music.
            case EndGameType.DEMO:
                MusicManager.Instance.GameWon();
                break;
            case EndGameType.LOSE_CASH:
                MusicManager.Instance.GameLost();
                break;
            default:
                Debug.Log("No music defined for EndGameType - " + endGameType);
                break;
        }
    }

    private long GetEndGameValueParameter(EndGameType endGameType)
    {
        switch (endGameType)
        {
            case EndGameType.WIN_CASH:
                return GameManager.CASH_TO_WIN;
            case EndGameType.WIN_DAYS:
                return GameManager.DAYS_TO_WIN;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Clears the ending so play continues and restores the district's regular music before fading;
    /// the rest happens in ExecuteAfterFade once the fade reports ready.
    /// </summary>
    public void JustOneMoreDayButton()
    {
        GameManager.Instance.StartInfiniteMode();
        GameManager.Instance.Game.SetGameEnding(EndGameType.NONE);
        MusicManager.Instance.SpecialMomentHasEnded(GameManager.Instance.Game.Shop.BaseShop.District);
        FaderCanvas.Instance.Fade(this.gameObject);
    }

    public void GameStatisticsButton()
    {
        AllWindowsCanvas.Instance.ShowGameStatsWindow();
    }

    /// <summary>
    /// FaderCanvas calls this by name through SendMessage after the fade, so the name must stay as
    /// it is.
    /// </summary>
    private void ExecuteAfterFade()
    {
        this.gameObject.SetActive(false);
        endDayCanvas.ReadyToFinishEndDay();
    }

    public void NewGameButton()
    {
        LevelManager.Instance.NewGame();
    }

    public void MainMenuButton()
    {
        LevelManager.Instance.LoadMainMenu();
    }

    public void GoToSteamButton()
    {
        Application.OpenURL(GlobalConstants.STEAM_STORE_URL);
    }
}
