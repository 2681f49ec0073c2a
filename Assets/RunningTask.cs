/*
 * Shows one running inventory-item task as a progress row. Initialize looks up the task's employee
 * and item in the shop, picks an icon from the task type and fills the slider from the task
 * duration and remaining life. The row's button then passes the same task and section flag on to
 * the tablet canvas.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RunningTask : MonoBehaviour
{
    [SerializeField] TabletCanvas tabletCanvas;
    [SerializeField] Image leftIcon, rightIcon;
    [SerializeField] Slider taskSlider;
    [SerializeField] TextMeshProUGUI taskDetailText, sliderLabel1, sliderLabel2;
    [SerializeField] Sprite repairIcon, examineIcon, forgeIcon, pawnIcon;
    [SerializeField] Button taskSliderButton;
    InventoryItemTask task;
    bool isItemSection;

    public void Initialize(InventoryItemTask task, bool isItemSection)
    {
        this.task = task;
        this.isItemSection = isItemSection;

        Employee employee = GameManager.Instance.Game.Shop.GetEmployee(task.EmployeeId);
        Item invItem = GameManager.Instance.Game.Shop.GetInventoryItem(task.InventoryItemId).Item;

        leftIcon.sprite = GetTaskIcon(task.Type);
        rightIcon.sprite = leftIcon.sprite;
        // When the task has no employee, level 0 is used, so a duration is still computed.
        taskSlider.maxValue = InventoryItemTaskTypeMethods.GetTaskDuration(task.Type, employee != null ? employee.Level : 0, invItem);
        // The slider shows elapsed time: with a duration of 5 and Life 2, the value is 3 of 5.
        taskSlider.value = taskSlider.maxValue - task.Life;
        // In the item section the row names the employee (blank if there is none); elsewhere it
        // names the item.
        taskDetailText.text = isItemSection ? (employee != null ? employee.Generality.GetFullName() : "") : invItem.BaseItem.Name;
        sliderLabel1.text = TextService.DaysLeft(task.Life, false);
        sliderLabel2.text = sliderLabel1.text;
        // Without an employee the button can't be pressed, so TaskSliderButton only runs for
        // staffed tasks.
        taskSliderButton.interactable = (employee != null);
    }

    private Sprite GetTaskIcon(InventoryItemTaskType taskType)
    {
        switch (taskType)
        {
            case InventoryItemTaskType.ESTIMATE:
            case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:
                return examineIcon;
            case InventoryItemTaskType.RESTORE:
                return repairIcon;
            case InventoryItemTaskType.FORGE:
                return forgeIcon;
            case InventoryItemTaskType.PAWN_RETURN:
            case InventoryItemTaskType.PAWN_ESCAPE:
                return pawnIcon;
            default:
                // Unmapped task types log an error and leave both icon sprites null.
                Debug.LogError("Richiesta icona per professione non compatibile: " + taskType.ToString());
                return null;
        }
    }

    public void TaskSliderButton()
    {
        tabletCanvas.TaskSliderButton(task, isItemSection);	
        SoundManager.Instance.PlayTabletButtonSound();
    }
}
