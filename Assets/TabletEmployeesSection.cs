/*
 * Shows the shop's employees one at a time, with picture, job, details and any running task, and
 * arrows to cycle through them. The main button either stops the shown employee's task or fires
 * the employee. It opens a two-choice confirmation window naming EmployeeWindowButton, which acts
 * and then rebuilds the view through Initialize. isTaskRunning, set in ShowEmployee, decides which
 * action the button, the prompt and the confirmation take.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletEmployeesSection : MonoBehaviour
{
    [SerializeField] Image employeeImage;
    [SerializeField] TextMeshProUGUI employeeName, employeeJob, employeeDetails;
    [SerializeField] GameObject runningTaskBlock;
    [SerializeField] TabletButton employeeButton;
    [SerializeField] Button nextEmployeeButton, prevEmployeeButton;
    [SerializeField] GameObject employeeInfoBlock;
    [SerializeField] GameObject noEmployeesTextBlock;

    Employee currentEmployee;
    /// <summary>
    /// Set by the last ShowEmployee call; EmployeeButton and EmployeeWindowButton rely on it
    /// matching currentEmployee.
    /// </summary>
    bool isTaskRunning;

    public void Initialize(Employee employee = null)
    {
        employeeInfoBlock.SetActive(GameManager.Instance.Game.Shop.HasEmployee);
        employeeImage.gameObject.SetActive(GameManager.Instance.Game.Shop.HasEmployee);
        noEmployeesTextBlock.SetActive(!GameManager.Instance.Game.Shop.HasEmployee);

        // With no employees only the empty text shows, both arrows are disabled and
        // currentEmployee isn't updated.
        if (!GameManager.Instance.Game.Shop.HasEmployee)
        {
            noEmployeesTextBlock.GetComponent<TextMeshProUGUI>().text = MonoSingleton<LocalizationManager>.Instance.GetTextByKey("nothingToShow").ToUpper();
            nextEmployeeButton.interactable = false;
            prevEmployeeButton.interactable = false;
            return;
        }

        // Without an explicit employee, the first in the ordered list is shown.
        currentEmployee = employee ?? GameManager.Instance.Game.Shop.EmployeesOrderedList[0];
        ShowEmployee();
    }

    void ShowEmployee()
    {
        employeeImage.sprite = AssetBundleManager.Instance.GetEmployeeFullImage(currentEmployee.Type, currentEmployee.Level);
        employeeName.text = currentEmployee.Generality.GetFullName();
        employeeJob.text = EmployeeTypeMethods.GetName(currentEmployee.Type);
        employeeDetails.text = EmployeeTypeMethods.GetDetails(currentEmployee.Type, currentEmployee.Level, "");

        var task = GameManager.Instance.Game.Shop.GetTaskByEmployee(currentEmployee.Id);
        isTaskRunning = task != null;

        runningTaskBlock.SetActive(isTaskRunning);
        if (isTaskRunning)
        {
            runningTaskBlock.GetComponent<RunningTask>().Initialize(task, false);
        }

        employeeButton.Initialize(isTaskRunning ? MonoSingleton<LocalizationManager>.Instance.GetTextByKey("tabletEmpStopTask") : MonoSingleton<LocalizationManager>.Instance.GetTextByKey("tabletEmpFire"), true);
        // The arrows work only with at least two filled employee slots.
        nextEmployeeButton.interactable = GameManager.Instance.Game.Shop.NumberOfFilledEmployeeSlots > 1;
        prevEmployeeButton.interactable = GameManager.Instance.Game.Shop.NumberOfFilledEmployeeSlots > 1;
    }

    int GetCurrentEmployeeIndex()
    {
        return GameManager.Instance.Game.Shop.EmployeesOrderedList.IndexOf(currentEmployee);
    }

    public void EmployeeButton()
    {
        // The string names the private method below as the confirmation callback, so renaming that
        // method means changing this string too.
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this, TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), isTaskRunning ? MonoSingleton<LocalizationManager>.Instance.GetTextByKey("uSureStopTask") : MonoSingleton<LocalizationManager>.Instance.GetTextByKey("uSureFireEmployee"), "EmployeeWindowButton", isTaskRunning, true, null);
    }

    void EmployeeWindowButton()
    {
        if (isTaskRunning)
        {
            GameManager.Instance.Game.Shop.GetInventoryItemTaskedByEmployee(currentEmployee.Id).RemoveTask();
        }
        else
        {
            GameManager.Instance.Game.FireEmployee(currentEmployee);
            SoundManager.Instance.PlayFireEmployeeSound();
        }

        // After stopping a task the same employee is shown again; after firing, null makes
        // Initialize fall back to the first remaining employee or the empty state.
        Initialize(isTaskRunning ? currentEmployee : null);
    }

    public void InfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(EmployeeTypeMethods.GetName(currentEmployee.Type), EmployeeTypeMethods.GetDescription(currentEmployee.Type), false);
        SoundManager.Instance.PlayPopupSound();
    }

    public void ShowOtherEmployee(bool showNext)
    {
        // The new index comes from the shown employee's place in EmployeesOrderedList and the
        // filled-slot count.
        int index = Utils.OtherElementIndex(GetCurrentEmployeeIndex(), GameManager.Instance.Game.Shop.NumberOfFilledEmployeeSlots, showNext);
        currentEmployee = GameManager.Instance.Game.Shop.EmployeesOrderedList[index];
        ShowEmployee();
        SoundManager.Instance.PlayLeftRightArrowButtonSound();
    }
}
