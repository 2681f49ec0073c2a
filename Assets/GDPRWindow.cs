/*
 * Stores the player's analytics consent choice and closes the window.
 */
using UnityEngine;

public class GDPRWindow : MonoBehaviour
{
	public void ConsentButton(bool consentValue)
	{
		OptionsService.AnalyticsConsent = consentValue;
		AllWindowsCanvas.Instance.CloseButton();
	}
}
