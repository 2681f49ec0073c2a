/*
 * Shows an OK window with a given title and text. Closing it calls ShowStartDayWindow on the
 * StartDayCanvas passed to Initialize, then calls CloseButton on AllWindowsCanvas.
 */
using Localization;
using UnityEngine;

public class StartDayWindow : MonoBehaviour
{
    private StartDayCanvas startDayCanvas;
    public void Initialize(StartDayCanvas caller, string title, string description) {
        startDayCanvas = caller;
        GetComponentInChildren<GenericWindow>().InitializeOkWindow(title, description, nameof(StartDayWindowCloseButton),true);
    }

    /// <summary>
    /// Initialize must come first, since it is the only place startDayCanvas is set.
    /// </summary>
    public void StartDayWindowCloseButton() {

        startDayCanvas.ShowStartDayWindow();
        AllWindowsCanvas.Instance.CloseButton();
    }

    /// <summary>
    /// Produces the same result as pressing OK.
    /// </summary>
    private void CloseByKey() {
        StartDayWindowCloseButton();
    }
}
