/*
 * Asks before leaving an auction. If the auction has ended, an OK window reports the winner and
 * price; otherwise an OK/Cancel warning asks whether to exit. OK exits the auction and cancel
 * returns to it.
 */
using Localization;
using UnityEngine;

public class EndAuctionWindow : MonoBehaviour
{
	private Auction caller;

	private bool isAuctionEnded;

	public void Initialize(Auction caller, bool isAuctionEnded, string winnerName = "", long pricePaid = 0L)
	{
		this.caller = caller;
		this.isAuctionEnded = isAuctionEnded;
		if (isAuctionEnded)
		{
			GetComponentInChildren<GenericWindow>().InitializeOkWindow(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("sold").ToUpper(), TextService.AuctionEndedDescription(winnerName, pricePaid), "EndAuctionWindowButton", false);
		}
		else
		{
			GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(TextService.Warning(), MonoSingleton<LocalizationManager>.Instance.GetTextByKey("auctionSureToExitDescription"), "EndAuctionWindowButton", false);
		}
	}

	public void EndAuctionWindowButton()
	{
		caller.ExitAuction();
		AllWindowsCanvas.Instance.CloseButton();
	}

	/// <summary>
	/// This is the cancel handler, reached through GenericWindow's default "CloseButton" name.
	/// </summary>
	private void CloseButton()
	{
		caller.ReturnToAuction();
		AllWindowsCanvas.Instance.CloseButton();
	}

	/// <summary>
	/// The close key follows the mode: after the end it acts as OK and exits; before the end it
	/// acts as cancel and resumes.
	/// </summary>
	public void CloseByKey()
	{
		if (isAuctionEnded)
		{
			EndAuctionWindowButton();
		}
		else
		{
			CloseButton();
		}
	}
}
