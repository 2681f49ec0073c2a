/*
 * Drives the fullscreen toggle and the windowed-resolution arrows of a settings panel. OnEnable
 * syncs the toggle and the resolution label with the current screen. Each change goes through
 * SetResolution, which applies the size, refreshes the controls and reloads the scene.
 * toggleAlignedWithScreen makes the first FullscreenToggle call after an out-of-step toggle do
 * nothing.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScreenMode : MonoBehaviour
{
    [SerializeField] private Toggle fullscreenToggle;
    [SerializeField] private TextMeshProUGUI resolutionText;
    [SerializeField] private Button prevResolutionButton;
    [SerializeField] private Button nextResolutionButton;

    private GameResolution currentGameResolution;

    private bool toggleAlignedWithScreen;

    void OnEnable()
    {
        // The flag is true if the toggle already matched the screen mode before the next line
        // resyncs it.
        toggleAlignedWithScreen = (fullscreenToggle.isOn && Screen.fullScreenMode == FullScreenMode.FullScreenWindow) || (!fullscreenToggle.isOn && Screen.fullScreenMode == FullScreenMode.Windowed);

        fullscreenToggle.isOn = Screen.fullScreenMode == FullScreenMode.FullScreenWindow;

        currentGameResolution = GameResolutionMethods.GetGameResolutionFromResolution(Screen.width, Screen.height);

        UpdateUIElements(Screen.width, Screen.height, Screen.fullScreenMode);
    }

    public void FullscreenToggle()
    {
        // If the toggle was out of step, this call only records alignment and applies no
        // resolution.
        if (toggleAlignedWithScreen)
        {
            if (fullscreenToggle.isOn)
            {
                SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, FullScreenMode.FullScreenWindow);
            }
            else
            {
                currentGameResolution = GameResolutionMethods.GetStartingWindowedResolution();
                // Leaving fullscreen always goes to the starting windowed resolution, not to the
                // one used last.
                SetResolution(GameResolutionMethods.GetWidth(currentGameResolution), GameResolutionMethods.GetHeight(currentGameResolution), FullScreenMode.Windowed);
            }
        }
        else
        {
            toggleAlignedWithScreen = true;
        }

    }

    public void WindowedResolutionButton(bool next)
    {
        // Stepping relies on GameResolution values being consecutive.
        currentGameResolution += next ? 1 : -1;

        int newWidth = GameResolutionMethods.GetWidth(currentGameResolution);
        int newHeight = GameResolutionMethods.GetHeight(currentGameResolution);

        // A size equal to or larger than the monitor turns the toggle on instead of opening a
        // window. For example, on a 1920x1080 monitor, a 1920x1080 step switches the toggle on.
        if ((newWidth == Screen.currentResolution.width && newHeight == Screen.currentResolution.height) || (newWidth > Screen.currentResolution.width || newHeight > Screen.currentResolution.height))
        {
            fullscreenToggle.isOn = true;
        }
        else
        {
            SetResolution(newWidth, newHeight, FullScreenMode.Windowed);
        }
    }

    private void SetResolution(int width, int height, FullScreenMode fullScreenMode)
    {
        Screen.SetResolution(width, height, fullScreenMode);

        UpdateUIElements(width, height, fullScreenMode);

        LevelManager.Instance.ReloadScene();

    }

    private void UpdateUIElements(int width, int height, FullScreenMode fullScreenMode)
    {
        resolutionText.text = TextService.GetResolutionText(width, height);

        // Fullscreen disables both arrows. The first enum value and the last enum value each
        // disable one arrow.
        if (fullScreenMode == FullScreenMode.FullScreenWindow)
        {
            prevResolutionButton.interactable = false;
            nextResolutionButton.interactable = false;
        }
        else if (currentGameResolution == GameResolution.RES_1024_576)
        {
            prevResolutionButton.interactable = false;
            nextResolutionButton.interactable = true;
        }
        else if (currentGameResolution == (GameResolution)Enum.GetValues(typeof(GameResolution)).Length - 1)
        {
            prevResolutionButton.interactable = true;
            nextResolutionButton.interactable = false;
        }
        else
        {
            prevResolutionButton.interactable = true;
            nextResolutionButton.interactable = true;
        }
    }

    void OnDisable()
    {
        // Zero is written under this PlayerPrefs key every time the panel is disabled.
        PlayerPrefs.SetInt("UnitySelectMonitor", 0);
    }
}
