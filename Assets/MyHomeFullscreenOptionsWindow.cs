/*
 * Lets the player toggle the avatar and the cash/top UI in home fullscreen mode. Each toggle
 * handler forwards the new state to the MyHomeFullscreenMode caller.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyHomeFullscreenOptionsWindow : MonoBehaviour
{
	[SerializeField]
	private Toggle showAvatarToggle;

	[SerializeField]
	private Toggle showCashToggle;

	private MyHomeFullscreenMode caller;

	private bool executeToggleSound;

	private void OnEnable()
	{
		GetComponentInChildren<GenericWindow>().InitializeOkWindow(TextService.GetMyHomeVisualizationOptionsWindowTitle(), "", "CloseButton");
	}

	public void Initialize(MyHomeFullscreenMode caller)
	{
		// The sound flag is off while the toggles load saved options, because setting isOn can
		// fire the handlers. The state is still forwarded, just without a click sound.
		executeToggleSound = false;
		this.caller = caller;
		showAvatarToggle.isOn = OptionsService.MyHomeShowAvatar;
		showCashToggle.isOn = OptionsService.MyHomeShowTopUI;
		executeToggleSound = true;
	}

	public void ShowAvatarToggle()
	{
		caller.ChangeAvatarVisibility(showAvatarToggle.isOn);
		if (executeToggleSound)
		{
			SoundManager.Instance.PlayTabletButtonSound();
		}
	}

	public void ShowCashToggle()
	{
		caller.ChangeTopUIVisibility(showCashToggle.isOn);
		if (executeToggleSound)
		{
			SoundManager.Instance.PlayTabletButtonSound();
		}
	}
}
