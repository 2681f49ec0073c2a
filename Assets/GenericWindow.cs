/*
 * Shared dialog body for other windows. It sets the title and description text and configures up
 * to two ChoiceButtons, each bound to a handler method passed by name. The OK, OK/Cancel and
 * text-only layouts set the grid's column count to 1, 2 or 0 to match the visible buttons.
 * InitializeCalledOkCancelWindow stores a caller and a method name; its OK button runs
 * GenericTwoChoicesWindowOkButton, which forwards to the caller through SendMessage and then
 * closes the windows.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GenericWindow : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI title;

	[SerializeField]
	private TextMeshProUGUI description;

	[SerializeField]
	private GridLayoutGroup buttonsBlock;

	[SerializeField]
	private GameObject button1;

	[SerializeField]
	private GameObject button2;

	private MonoBehaviour twoChoicesWindowCaller;

	private string okButtonMethodName;

	public void InitializeOkWindow(string title, string description, string closeMethodName = "CloseButton", bool executeSoundOnOkButtonPressed = true)
	{
		InitializeTextElements(title, description);
		buttonsBlock.constraintCount = 1;
		SetWindowButton(button1, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("ok"), closeMethodName, isSpecialChoice: false, isInteractable: true, executeSoundOnOkButtonPressed);
		HideButton(button2);
	}

	public void InitializeOkCancelWindow(string title, string description, string okMethodName, bool executeSoundOnOkButtonPressed = true, bool okButtonInteractable = true, string okButtonLabelText = null, string cancelMethodName = "CloseButton")
	{
		InitializeTextElements(title, description);
		buttonsBlock.constraintCount = 2;
		// A null or empty label falls back to the localized "ok" text. Callers such as
		// HireEmployeeAdWindow and CrossPromoWindow pass their own labels instead.
		if (string.IsNullOrEmpty(okButtonLabelText))
		{
			okButtonLabelText = MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("ok");
		}
		SetWindowButton(button1, okButtonLabelText, okMethodName, isSpecialChoice: false, okButtonInteractable, executeSoundOnOkButtonPressed);
		SetWindowButton(button2, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("cancel"), cancelMethodName);
	}

	public void InitializeCalledOkCancelWindow(MonoBehaviour caller, string title, string description, string okMethodName, bool executeSoundOnButtonPressed = true, bool okButtonInteractable = true, string okButtonLabelText = null, string cancelMethodName = "CloseButton")
	{
		twoChoicesWindowCaller = caller;
		okButtonMethodName = okMethodName;
		// The caller's OK method name is kept in okButtonMethodName, and the button itself is
		// bound to the forwarding method.
		InitializeOkCancelWindow(title, description, "GenericTwoChoicesWindowOkButton", executeSoundOnButtonPressed, okButtonInteractable, okButtonLabelText, cancelMethodName);
	}

	public void InitializeTextOnlyWindow(string title, string description)
	{
		InitializeTextElements(title, description);
		buttonsBlock.constraintCount = 0;
		HideButton(button1);
		HideButton(button2);
	}

	private void GenericTwoChoicesWindowOkButton()
	{
		// SendMessage calls the named method on the caller's GameObject, so the name is not
		// checked at compile time.
		twoChoicesWindowCaller.SendMessage(okButtonMethodName);
		AllWindowsCanvas.Instance.CloseButton();
	}

	private void SetWindowButton(GameObject button, string buttonText, string buttonEffectMethodName, bool isSpecialChoice = false, bool isInteractable = true, bool executeSoundOnPressed = true)
	{
		button.SetActive(value: true);
		button.GetComponent<ChoiceButton>().Initialize(buttonText, buttonEffectMethodName, null, isSpecialChoice, isInteractable, executeSoundOnPressed);
	}

	private void HideButton(GameObject button)
	{
		button.SetActive(value: false);
	}

	public void InitializeTextElements(string title, string description)
	{
		SetTitle(title);
		SetDescription(description);
	}

	private void SetTitle(string text)
	{
		title.text = text;
	}

	private void SetDescription(string text)
	{
		description.text = text;
	}

	/// <summary>
	/// The close key always goes to AllWindowsCanvas, whatever handlers the buttons use;
	/// GameServicesOperationWindow hides this with its own CloseByKey.
	/// </summary>
	public void CloseByKey()
	{
		AllWindowsCanvas.Instance.CloseButton();
	}
}
