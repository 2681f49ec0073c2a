/*
 * End-of-day flow driven by an Animator. ReadyToEndDay starts it; ReadyToFinishEndDay completes
 * the day in GameManager and then fires either the end-game or the next-day trigger. The private
 * ShowEndDay, EndGame and GoToNextDay are not called within this class.
 */
using UnityEngine;

public class EndDayCanvas : MonoBehaviour
{
    [SerializeField] private MainGameDirector mainGameDirector;
    [SerializeField] private TabletCanvas tabletCanvas;
    [SerializeField] private EndGameCanvas endGameCanvas;

    private void StateChange(string triggerName)
    {
        GetComponent<Animator>().SetTrigger(triggerName);
    }

    public void ReadyToEndDay()
    {
        StateChange("startEndDay");
    }

    public void ReadyToFinishEndDay()
    {
        GameManager.Instance.CompleteEndDay();
        // Read after CompleteEndDay has run, so the branch sees the ending as it stands once the
        // day is closed.
        if (GameManager.Instance.Game.GameEnding != EndGameType.NONE)
        {
            StateChange("endGame");
        }
        else{
            StateChange("finishEndDay");
        }
    }

    private void ShowEndDay()
    {
        // Right after a load, the GameManager end-day step is skipped once and the flag is
        // cleared. The tablet shows the end-day view either way.
        if (!mainGameDirector.IsGameLoaded)
        {
            GameManager.Instance.ShowEndDay();
        }
        else
        {
            mainGameDirector.IsGameLoaded = false;
        }

        tabletCanvas.ShowEndDay();
    }

    private void EndGame()
    {
        // The canvas is activated before the check, so with NONE it is shown uninitialized and
        // only an error is logged.
        endGameCanvas.gameObject.SetActive(true);
        if (GameManager.Instance.Game.GameEnding != EndGameType.NONE)
        {
            endGameCanvas.Initialize(GameManager.Instance.Game.GameEnding);
        }
        else 
        {
            Debug.LogError("Trying to start an EndGame with EndGameType.NONE");
        }
    }


    private void GoToNextDay()
    {
        mainGameDirector.GoToStartDay();
    }
}
