/*
 * Fills the menu's version label, shows the Steam or share button according to platform, and
 * handles link buttons that open fixed URLs from GlobalConstants with the menu click sound.
 */
using TMPro;
using UnityEngine;

public class MainMenuDynamicCanvas : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI gameVersionText;
    [SerializeField]
    private GameObject steamButton;
    [SerializeField]
    private GameObject shareButton;
    
    private void Start()
    {
        gameVersionText.text = GlobalConstants.VERSION;
        // On a platform that is neither Windows nor mobile, both buttons stay hidden.
        steamButton.SetActive(Utils.IsWindowsPlatformOrTarget());
        shareButton.SetActive(Utils.IsMobilePlatformOrTarget());
    }
    
    public void ShareButton()
    {
        // Needs a ShareManager on this same GameObject; unlike the link buttons, no sound is
        // played here.
        GetComponent<ShareManager>().Share(ShareType.GAME);
    }

    public void SteamButton()
    {
        Application.OpenURL(GlobalConstants.STEAM_DEVELOPER_PAGE_URL);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void DiscordButton()
    {
        Application.OpenURL(GlobalConstants.DISCORD_PAGE_URL);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void FacebookButton()
    {
        Application.OpenURL(GlobalConstants.FACEBOOK_PAGE_URL);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void TwitterButton()
    {
        Application.OpenURL(GlobalConstants.TWITTER_PROFILE_URL);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }
    
    public void DrabelorButton()
    {
        Application.OpenURL(GlobalConstants.DRABELOR_WEBSITE_URL);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }
}
