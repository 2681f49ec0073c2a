/*
 * The tablet's home section: refreshes its background on enable, fades before switching to
 * fullscreen, and sends state changes to the parent tablet canvas.
 */
using Localization;
using UnityEngine;

public class TabletMyHomeSection : MonoBehaviour
{
    [SerializeField] MyHomeSectionBackground sectionBackground;

    void OnEnable()
    {
        SetBackgroundSprites();
    }

    public void SetBackgroundSprites()
    {
        sectionBackground.Initialize();
    }

    public void FullscreenButton()
    {
        // Passes this object to the fader; ExecuteAfterFade below makes the fullscreen state
        // change and has no caller inside this class.
        FaderCanvas.Instance.Fade(gameObject);
        SoundManager.Instance.PlayTabletButtonSound();
    }

    void ExecuteAfterFade()
    {
        // The state name must match one the parent TabletCanvas handles.
        GetComponentInParent<TabletCanvas>().StateChange("goMyHomeFullscreen");
    }

    public void InfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("myhome"), MonoSingleton<LocalizationManager>.Instance.GetTextByKey("myHomeMainScreenInfoText"), true);
    }

    public void UpgradesButton()
    {
        GetComponentInParent<TabletCanvas>().StateChange("goMyHomeUpgrades");
    }
}
