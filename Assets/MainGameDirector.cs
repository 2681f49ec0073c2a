/*
 * Moves the game between day phases by setting Animator triggers; state behaviours such as
 * MGD_EndDay run when each state is entered. Start resumes from the saved GamePhase, and the Load
 * methods mark the game as loaded before they set the same triggers that the GoTo methods use.
 */
using UnityEngine;

public class MainGameDirector : MonoBehaviour
{
    [SerializeField] MainGameCanvas mainGameCanvas;
    [SerializeField] StartDayCanvas startDayCanvas;
    [SerializeField] EndDayCanvas endDayCanvas;

    public StartDayCanvas StartDayCanvas
    {
        get { return startDayCanvas; }
    }

    public MainGameCanvas MainGameCanvas
    {
        get { return mainGameCanvas; }
    }

    public EndDayCanvas EndDayCanvas
    {
        get { return endDayCanvas; }
    }

    /// <summary>
    /// Set to true only by the Load methods, so it stays false when Start takes the default branch
    /// for a new game.
    /// </summary>
    private bool isGameLoaded;
    public bool IsGameLoaded
    {
        get { return isGameLoaded; }
        set { isGameLoaded = value; }
    }

    /// <summary>
    /// A new game has no phase yet and starts with its first day; a loaded game resumes at the
    /// phase it was saved in, through the Load variants.
    /// </summary>
    private void Start()
    {
        switch (GameManager.Instance.Game.GamePhase)
        {
            case GamePhase.StartDay:
                LoadStartDay();
                break;
            case GamePhase.MainGame:
                LoadMainGame();
                break;
            case GamePhase.EndDay:
                LoadEndDay();
                break;
            default:
                GoToStartDay();
                break;
        }
    }

    /// <summary>
    /// The trigger names must match parameters in the Animator controller, and the Animator must
    /// sit on this same GameObject.
    /// </summary>
    private void ChangeState(string triggerName)
    {
        GetComponent<Animator>().SetTrigger(triggerName);
    }

    /// <summary>
    /// Also the default route in Start when the saved phase is not one of the three handled cases.
    /// </summary>
    public void GoToStartDay()
    {
        ChangeState("StartDay");
    }

    public void GoToMainGame()
    {
        ChangeState("MainGame");
    }

    public void GoToEndDay()
    {
        ChangeState("EndDay");
    }

    public void LoadMainGame()
    {
        isGameLoaded = true;
        GoToMainGame();
    }

    public void LoadStartDay()
    {
        isGameLoaded = true;
        GoToStartDay();
    }

    public void LoadEndDay()
    {
        isGameLoaded = true;
        GoToEndDay();
    }
}
