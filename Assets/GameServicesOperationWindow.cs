/*
 * Drives a cloud-save window through three states: confirm, in progress and result. Confirming
 * switches to a text-only wait window and starts an upload or download. The manager's
 * OnCloudOperation event, subscribed while the window is enabled, then swaps in the success or
 * failure result. windowCanBeClosed is false only in the in-progress state, so every close path is
 * ignored until a result arrives or HideOperationInProgressWindow resets it.
 */
using Localization;
using UnityEngine;

public class GameServicesOperationWindow : GenericWindow
{
	private bool doUpload;

	private bool windowCanBeClosed = true;

	public bool WindowCanBeClosed => windowCanBeClosed;

	/// <summary>
	/// The subscription exists only while the window is enabled, so a result raised while it is
	/// inactive is not shown.
	/// </summary>
	private void OnEnable()
	{
		GameServicesManager.Instance.OnCloudOperation += InitializeEndOperationWindow;
	}

	private void OnDisable()
	{
		GameServicesManager.Instance.OnCloudOperation -= InitializeEndOperationWindow;
	}

	public void InitializeCloudConfirmationWindow(bool doUpload)
	{
		this.doUpload = doUpload;
		windowCanBeClosed = true;
		string title = TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning());
		string description = (this.doUpload ? MonoSingleton<LocalizationManager>.Instance.GetTextByKey("areYouSureUploadToCloud") : MonoSingleton<LocalizationManager>.Instance.GetTextByKey("areYouSureDownloadFromCloud"));
		// Cancel goes to CloudConfirmationWindowCancelButton, which only hides this window,
		// instead of the shared CloseButton handler.
		InitializeOkCancelWindow(title, description, "CloudConfirmationWindowOkButton", true, okButtonInteractable: true, null, "CloudConfirmationWindowCancelButton");
		base.gameObject.SetActive(true);
	}

	public void InitializeOperationInProgressWindow()
	{
		windowCanBeClosed = false;
		InitializeTextOnlyWindow(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("pleaseWait"), MonoSingleton<LocalizationManager>.Instance.GetTextByKey("operationInProgress"));
		base.gameObject.SetActive(true);
	}

	public void HideOperationInProgressWindow()
	{
		// The flag is reset first; otherwise ServiceOperationCloseButton would refuse to hide the
		// window.
		windowCanBeClosed = true;
		ServiceOperationCloseButton();
	}

	private void InitializeEndOperationWindow(bool success)
	{
		windowCanBeClosed = true;
		string title = (success ? "" : TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()));
		string description = (success ? MonoSingleton<LocalizationManager>.Instance.GetTextByKey("operationCompleted") : MonoSingleton<LocalizationManager>.Instance.GetTextByKey("operationFailed"));
		InitializeOkWindow(title, description, "ServiceOperationCloseButton");
		base.gameObject.SetActive(true);
		if (success)
		{
			SoundManager.Instance.PlayPopupSound();
		}
		else
		{
			SoundManager.Instance.PlayErrorSound();
		}
	}

	public void CloudConfirmationWindowOkButton()
	{
		// The in-progress state is set before the request starts, so a result raised during the
		// call replaces it instead of being overwritten by it.
		InitializeOperationInProgressWindow();
		if (doUpload)
		{
			GameServicesManager.Instance.UploadToCloud();
		}
		else
		{
			GameServicesManager.Instance.DownloadFromCloud();
		}
	}

	public void CloudConfirmationWindowCancelButton()
	{
		ServiceOperationCloseButton();
	}

	public void ServiceOperationCloseButton()
	{
		if (windowCanBeClosed)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	public new void CloseByKey()
	{
		ServiceOperationCloseButton();
	}
}
