/*
 * Shows a promo window with empty text whose OK label comes from a remote-config release status.
 * OK opens the store URL and closes through the shared GenericWindow.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoWindow : MonoBehaviour
{
	public void Initialize()
	{
		string buttonLabel = DLLReleaseStatusMethods.GetButtonLabel(RemoteConfigManager.Instance.GetDLLReleaseStatus);
		GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow("", "", "CrossPromoButton", true, okButtonInteractable: true, buttonLabel);
		SoundManager.Instance.PlayFuckYeahSound();
	}

	public void CrossPromoButton()
	{
		Application.OpenURL(GlobalConstants.DLLStoreURL);
		GetComponentInChildren<GenericWindow>().CloseByKey();
	}
}
