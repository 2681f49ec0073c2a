/*
 * Tells the player that a sold item was fake and shows the reputation change in a red-titled OK
 * window with a failure sound. OK or the close key makes the caller seize the item and exit, then
 * closes the windows.
 */
using Localization;
using UnityEngine;

public class AuctionSellFakeItemWindow : MonoBehaviour
{
	private AuctionSell caller;

	public void Initialize(AuctionSell caller, int reputationChange)
	{
		this.caller = caller;
		GetComponentInChildren<GenericWindow>().InitializeOkWindow(TextService.ColoredText(TextService.RED_TEXT_COLOR, MonoSingleton<LocalizationManager>.Instance.GetTextByKey("fake").ToUpper()), TextService.GetAuctionSellFakeItemWindowDescription(reputationChange), "OkButton", true);
		SoundManager.Instance.PlayEndTradeFailureSound();
	}

	public void OkButton()
	{
		caller.SeizeAndExit();
		AllWindowsCanvas.Instance.CloseButton();
	}

	private void CloseByKey()
	{
		OkButton();
	}
}
