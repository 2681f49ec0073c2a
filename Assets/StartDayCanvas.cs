/*
 * Runs the start-of-day newspaper sequence through Animator triggers. ExecuteStartDay either
 * starts a new day or, right after a load, just clears the loaded flag, then prepares the
 * newspaper ads and takes the game's queued start-day windows. ShowStartDayWindow shows the first
 * queued window and removes it, so each call moves one step through the queue.
 */
using System.Collections.Generic;
using Localization;
using UnityEngine;

public class StartDayCanvas : MonoBehaviour
{
    [SerializeField]
    private MainGameDirector mainGameDirector;
    [SerializeField]
    private NewspaperAdList newspaperAdList;

    private List<StartDayWindowData> startDayWindowsList;
    
    public void ReadyToShowNewspaper()
    {
        GetComponent<Animator>().SetTrigger("ShowNewspaper");
        SoundManager.Instance.PlayStartDaySound();
    }

    private void ReadyToHideNewspaper()
    {
        GetComponent<Animator>().SetTrigger("HideNewspaper");
        SoundManager.Instance.PlayStartDaySound();
    }

    private void ExecuteStartDay()
    {
        // A freshly loaded game does not advance the day; clearing the flag makes the next run do
        // so.
        if (!mainGameDirector.IsGameLoaded)  
        {
            GameManager.Instance.StartNewDay();
        }
        else
        {
            mainGameDirector.IsGameLoaded = false;
        }
        newspaperAdList.Initialize();
        startDayWindowsList = GameManager.Instance.Game.StartDayWindows;
        ShowStartDayWindow();
    }

    private void OpenShop()
    {
        mainGameDirector.GoToMainGame();
    }

    public void OpenButton()
    {
        ReadyToHideNewspaper();
    }
    
    public void ShowStartDayWindow()
    {
        // An empty queue is a no-op; ExecuteStartDay must have set the list before this is called.
        if (startDayWindowsList.Count == 0) return;

        SoundManager.Instance.PlayStartDayWindowSound();
        AllWindowsCanvas.Instance.ShowStartDayWindow(this,
            startDayWindowsList[0].Title,
            startDayWindowsList[0].Description);
        
        // Removed after showing, so three queued windows need three calls.
        startDayWindowsList.RemoveAt(0);
    }
}
