/*
 * Shows the game-services account panel: the user name, a login/logout button hidden on iOS, and
 * achievement and cloud buttons that are enabled only when the user is authenticated and the
 * manager allows them. Login runs as a coroutine that shows the operation window while it waits.
 * Both login and logout end by calling Initialize to refresh the buttons. Cloud buttons hand off
 * to the operation window, and closing is blocked while that window reports an operation in
 * progress.
 */
using System.Collections;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameServicesWindow : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI userName;

	[SerializeField]
	private Button loginLogoutButton;

	[SerializeField]
	private Button achievementsButton;

	[SerializeField]
	private Button uploadCloudButton;

	[SerializeField]
	private Button downloadCloudButton;

	[SerializeField]
	private GameServicesOperationWindow operationWindow;

	public void Initialize()
	{
		userName.text = GameServicesManager.Instance.UserName;
		if (!Utils.IsIOSPlatform())
		{
			loginLogoutButton.gameObject.SetActive(value: true);
			loginLogoutButton.GetComponentInChildren<TextMeshProUGUI>().text = (GameServicesManager.Instance.Authenticated ? MonoSingleton<LocalizationManager>.Instance.GetTextByKey("logout") : MonoSingleton<LocalizationManager>.Instance.GetTextByKey("login"));
		}
		else
		{
			loginLogoutButton.gameObject.SetActive(value: false);
		}
		achievementsButton.interactable = GameServicesManager.Instance.Authenticated;
		uploadCloudButton.interactable = GameServicesManager.Instance.Authenticated && GameServicesManager.Instance.UploadCloudButtonIsOk();
		downloadCloudButton.interactable = GameServicesManager.Instance.Authenticated && GameServicesManager.Instance.DownloadCloudButtonIsOk();
	}

	public void LoginLogoutButton()
	{
		StartCoroutine(ExecuteLogOperation());
	}

	public void AchievementsButton()
	{
		if (GameServicesManager.Instance != null)
		{
			GameServicesManager.Instance.ShowAchievements();
			SoundManager.Instance.PlayChoiceButtonSound();
		}
		else
		{
			Debug.LogError("GamesServicesManager Instance is null, can't show achievements!");
		}
	}

	public void CloudOperationButton(bool doUpload)
	{
		operationWindow.InitializeCloudConfirmationWindow(doUpload);
		SoundManager.Instance.PlayAlertSound();
	}

	public void CancelButton()
	{
		SoundManager.Instance.PlayChoiceButtonSound();
		AllWindowsCanvas.Instance.CloseButton();
	}

	private IEnumerator ExecuteLogOperation()
	{
		if (GameServicesManager.Instance != null)
		{
			if (!GameServicesManager.Instance.Authenticated)
			{
				operationWindow.InitializeOperationInProgressWindow();
				GameServicesManager.Instance.MobileLogin(withSave: false);
				int secondsWhileWaiting = 0;
				// Polls once a second. The counter is checked with <= before it is incremented, so
				// up to six one-second waits (counter 0 through 5) pass before the coroutine gives
				// up.
				while (!GameServicesManager.Instance.Authenticated && secondsWhileWaiting <= 5)
				{
					yield return new WaitForSeconds(1f);
					secondsWhileWaiting++;
				}
				// The progress window is hidden whether or not login succeeded; Initialize then
				// reflects the outcome in the button states.
				operationWindow.HideOperationInProgressWindow();
			}
			else
			{
				GameServicesManager.Instance.MobileLogout();
			}
			Initialize();
		}
		else
		{
			Debug.LogError("GamesServicesManager Instance is null, can't login or logout!");
		}
	}

	private void CloseButton()
	{
		if (operationWindow.WindowCanBeClosed)
		{
			AllWindowsCanvas.Instance.CloseButton();
		}
	}

	private void CloseByKey()
	{
		CloseButton();
	}
}
