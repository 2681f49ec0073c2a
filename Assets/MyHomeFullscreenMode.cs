/*
 * Runs the full-screen "my home" view. On enable it shows the player's avatar, a dedicated top bar
 * and a share button, each according to saved options. It hides the shared top UI while the view
 * is open and restores it after the closing fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyHomeFullscreenMode : MonoBehaviour
{
    [SerializeField] private GameObject avatar;
    [SerializeField] private GameObject topUI;
    [SerializeField] private GameObject dedicatedTopUI;
    [SerializeField] private GameObject shareButton;

    private bool closing;

    void OnEnable()
    {
        // Reset on every enable, so the view can be closed again after it has been reopened.
        closing = false;

        avatar.GetComponent<Image>().sprite = AssetBundleManager.Instance.GetAvatarFullImage(GameManager.Instance.Game.Player.AvatarId);
        avatar.SetActive(OptionsService.MyHomeShowAvatar);

        // The shared top bar is swapped for the view's own top bar; ExecuteAfterFade turns the
        // shared one back on.
        topUI.SetActive(false);
        dedicatedTopUI.SetActive(OptionsService.MyHomeShowTopUI);

        shareButton.SetActive(ShareManager.IsShareEnabled());
    }

    public void ShareButton()
    {
        GetComponent<ShareManager>().Share(ShareType.MY_HOME);
    }

    public void OptionButton()
    {
        AllWindowsCanvas.Instance.ShowMyHomeFullscreenOptionsWindow(this);
        SoundManager.Instance.PlayTabletButtonSound();
    }

    public void CloseButton()
    {
        // Ignores repeated presses while the fade is already running.
        if (closing)
            return;

        closing = true;
        FaderCanvas.Instance.Fade(gameObject);
        SoundManager.Instance.PlayTabletBackButtonSound();
    }

    private void ExecuteAfterFade()
    {
        topUI.SetActive(true);

        // Tells the parent TabletCanvas to go back to its previous state once the top UI is back.
        GetComponentInParent<TabletCanvas>().StateChange("goBack");
    }

    public void ChangeAvatarVisibility(bool show)
    {
        // Each visibility change is saved to OptionsService and applied at once, so the next
        // OnEnable restores the same choice.
        OptionsService.MyHomeShowAvatar = show;
        avatar.SetActive(show);
    }

    public void ChangeTopUIVisibility(bool show)
    {
        OptionsService.MyHomeShowTopUI = show;
        dedicatedTopUI.SetActive(show);
    }
}
