/*
 * Drives the options panel. Initialize loads both volume regulators from the stored option values,
 * shows or hides the selectors and the main-menu button depending on whether the active scene is
 * the main menu, labels the three choice buttons and plays a popup sound. The button handlers
 * change language or currency through shared services and refresh the visible labels. Changing
 * language while in the main menu also reloads the scene.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionsWindow : MonoBehaviour
{
	[SerializeField]
	private VolumeRegulator fxVolumeRegulator;

	[SerializeField]
	private VolumeRegulator musicVolumeRegulator;

	[SerializeField]
	private GameObject languageSelector;

	[SerializeField]
	private GameObject currencySelector;

	[SerializeField]
	private ScreenMode screenModeSelector;

	[SerializeField]
	private ChoiceButton mainMenuButton;

	[SerializeField]
	private ChoiceButton quitButton;

	[SerializeField]
	private ChoiceButton cancelButton;

	public void Initialize()
	{
		fxVolumeRegulator.Initialize(VolumeType.FX, OptionsService.EffectsVolume);
		musicVolumeRegulator.Initialize(VolumeType.MUSIC, OptionsService.MusicVolume);
		// Language, currency and screen mode are only changeable from the main menu, and screen
		// mode only on Windows.
		languageSelector.SetActive(IsCurrentlyMainMenu());
		currencySelector.SetActive(IsCurrentlyMainMenu());
		if (currencySelector.activeSelf)
		{
			currencySelector.GetComponentInChildren<TextMeshProUGUI>().text = TextService.GetCurrencyCharacter();
		}
		if (Utils.IsWindowsPlatformOrTarget() && IsCurrentlyMainMenu())
		{
			screenModeSelector.gameObject.SetActive(value: true);
		}
		else
		{
			screenModeSelector.gameObject.SetActive(value: false);
		}
		ButtonsInitialize();
		// The main-menu button is hidden when the main menu is already the active scene, because
		// its handler would only load that same scene again.
		mainMenuButton.gameObject.SetActive(!IsCurrentlyMainMenu());
		SoundManager.Instance.PlayPopupSound();
	}

	/// <summary>
	/// Compares the active scene's name with the enum value's name as a string, so the main-menu
	/// scene must be named exactly like that enum member.
	/// </summary>
	private bool IsCurrentlyMainMenu()
	{
		return SceneManager.GetActiveScene().name == LevelManager.SceneNames.AA_MainMenu.ToString();
	}

	/// <summary>
	/// The quit button is set not to play the button sound when pressed, while the other two
	/// buttons keep the default behaviour.
	/// </summary>
	private void ButtonsInitialize()
	{
		mainMenuButton.Initialize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("mainMenu"), "MainMenuButton");
		quitButton.Initialize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("quitGame"), "QuitButton", null, isSpecialChoice: false, isInteractable: true, executeButtonSoundOnPressed: false);
		cancelButton.Initialize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("continue"), "CloseButton");
	}

	public void QuitButton()
	{
		AllWindowsCanvas.Instance.ShowQuitWindow();
	}

	public void MainMenuButton()
	{
		// Closes this window first and only then starts loading the main menu.
		AllWindowsCanvas.Instance.CloseButton();
		LevelManager.Instance.LoadMainMenu();
	}

	public void ChangeLanguageButton(bool next)
	{
		if (next)
		{
			MonoSingleton<LocalizationManager>.Instance.SetNextLocalization();
		}
		else
		{
			MonoSingleton<LocalizationManager>.Instance.SetPrevLocalization();
		}
		// Relabels the buttons in the new language; in the main menu the scene is also reloaded so
		// that other texts update.
		ButtonsInitialize();
		SoundManager.Instance.PlayChoiceButtonSound();
		if (IsCurrentlyMainMenu())
		{
			LevelManager.Instance.ReloadScene();
		}
	}

	public void ChangeCurrencyButton(bool next)
	{
		int currencyId = OptionsService.CurrencyId;
		// Steps through the currencies and wraps at both ends: with 4 entries, back from 0 gives
		// 3, and forward from 3 gives 0.
		currencyId = ((!next) ? (currencyId - 1) : (currencyId + 1));
		if (currencyId < 0)
		{
			currencyId = TextService.CURRENCY_LIST.Length - 1;
		}
		else if (currencyId >= TextService.CURRENCY_LIST.Length)
		{
			currencyId = 0;
		}
		OptionsService.CurrencyId = currencyId;
		// The label is refreshed after the new id is stored, because the character is looked up
		// without passing the id in.
		currencySelector.GetComponentInChildren<TextMeshProUGUI>().text = TextService.GetCurrencyCharacter();
		SoundManager.Instance.PlayChoiceButtonSound();
	}
}
