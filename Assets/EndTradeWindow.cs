using Localization;
using TMPro;
using UnityEngine;

public class EndTradeWindow : MonoBehaviour
{
	private MainGameCanvas mainGameCanvas;

	/// <summary>
	/// When this window closes the game canvas moves on to the next customer; this one leaves the queue.
	/// </summary>
	public void Initialize(MainGameCanvas caller, Customer customer, long offer)
	{
		mainGameCanvas = caller;
		GetComponentInChildren<GenericWindow>().InitializeOkWindow(TextService.GetEndTradeWindowTitle(customer.Type), TextService.GetEndTradeWindowDescription(customer, offer), "EndTradeWindowButton", true);
	}

	public void EndTradeWindowButton()
	{
		mainGameCanvas.ReadyToNextCustomer(goBackInQueue: false);
		AllWindowsCanvas.Instance.CloseButton();
	}

	private void CloseByKey()
	{
		EndTradeWindowButton();
	}
}
