/*
 * Shows a newspaper ad offering to hire an employee, with a title, a detailed description and a
 * portrait built from the employee's type and level. The hire button's label and state come from
 * the shop. With a free slot and a hireable type it is enabled with the hire label. With a free
 * slot but a type that cannot be hired, it is disabled with a "max reached" label. With no free
 * slot, it is disabled with an insufficient-slots label. Hiring plays a sound, hires through the
 * game, marks the ad used and closes the windows.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class HireEmployeeAdWindow : MonoBehaviour
{
	[SerializeField]
	private Image employeePortrait;

	private NewspaperAd newspaperAd;

	private Employee employee;

	public void Initialize(NewspaperAd caller, Employee employee)
	{
		newspaperAd = caller;
		this.employee = employee;
		// The slot check comes first, so a full shop shows the slots message even when the type
		// check would also fail.
		if (GameManager.Instance.Game.Shop.HasFreeEmployeeSlot)
		{
			if (GameManager.Instance.Game.Shop.EmployeeTypeCanBeHired(this.employee.Type))
			{
				// The button's default sound is turned off; HireEmployeeButton plays its own.
				GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(TextService.ReplacePlaceholders(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("startDayAdTitleEmployee"), "emp", TextService.Capitalize(EmployeeTypeMethods.GetName(this.employee.Type))), EmployeeTypeMethods.GetDescriptionWithDetails(this.employee.Type, this.employee.Generality.GetFullName(), this.employee.Level, "#323232"), "HireEmployeeButton", executeSoundOnOkButtonPressed: false, okButtonInteractable: true, MonoSingleton<LocalizationManager>.Instance.GetTextByKey("startDayAdHireEmployee"));
			}
			else
			{
				GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(TextService.ReplacePlaceholders(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("startDayAdTitleEmployee"), "emp", TextService.Capitalize(EmployeeTypeMethods.GetName(this.employee.Type))), EmployeeTypeMethods.GetDescriptionWithDetails(this.employee.Type, this.employee.Generality.GetFullName(), this.employee.Level, "#323232"), "HireEmployeeButton", executeSoundOnOkButtonPressed: false, okButtonInteractable: false, MonoSingleton<LocalizationManager>.Instance.GetTextByKey("maxReached"));
			}
		}
		else
		{
			GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(TextService.ReplacePlaceholders(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("startDayAdTitleEmployee"), "emp", TextService.Capitalize(EmployeeTypeMethods.GetName(this.employee.Type))), EmployeeTypeMethods.GetDescriptionWithDetails(this.employee.Type, this.employee.Generality.GetFullName(), this.employee.Level, "#323232"), "HireEmployeeButton", executeSoundOnOkButtonPressed: false, okButtonInteractable: false, TextService.InsufficientSomething(TextService.EmployeeSlots()));
		}
		employeePortrait.sprite = AssetBundleManager.Instance.GetEmployeePortraitImage(this.employee.Type, this.employee.Level);
	}

	public void HireEmployeeButton()
	{
		SoundManager.Instance.PlayFuckYeahSound();
		GameManager.Instance.Game.HireEmployee(employee);
		// The hire happens before the ad is marked used and the windows close.
		newspaperAd.ArticleUsed();
		AllWindowsCanvas.Instance.CloseButton();
	}
}
