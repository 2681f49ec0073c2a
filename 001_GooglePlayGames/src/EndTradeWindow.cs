using Localization;
using TMPro;
using UnityEngine;

public class EndTradeWindow : MonoBehaviour
{
	private MainGameCanvas mainGameCanvas;

	/// <summary>
	/// The trade is always reported to the game canvas as unsuccessful when this window closes.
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
