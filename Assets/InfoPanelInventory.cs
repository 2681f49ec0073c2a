/*
 * Inventory version of the item info panel for the inherited currentItem. It shows either a
 * running-task slider or the action buttons, and handles lock, trash, scan, expert, restorer and
 * forger tasks, replica conversion and moving the item into the trophy-hall personal collection.
 * Costly or destructive actions open a two-choice window whose confirm action is a private method
 * named with nameof. Most actions are enabled only during StartDay, and after a change the panel
 * refreshes the section icons and shelves, or re-initializes itself.
 */
using Localization;
using UnityEngine;

public class InfoPanelInventory : ItemInfoPanel
{
    [SerializeField] private GameObject buttonsBlock;
    [SerializeField] private ItemButton lockButton;
    [SerializeField] private ItemButton estimateButton;
    [SerializeField] private ItemButton repairButton;
    [SerializeField] private ItemButton forgeButton;
    [SerializeField] private ItemButton _replicaButton;
    [SerializeField] private ItemButton trashButton;
    [SerializeField] private ItemButton _addToPersonalCollectionButton;
    [SerializeField] private GameObject sliderBlock;
    private InventoryItemTask          newTask;
    private TabletCanvas               tabletCanvas;
    private TabletItemsSection         tabletItemsSection;

    private void Awake()
    {
        tabletCanvas       = GetComponentInParent<TabletCanvas>();
        tabletItemsSection = GetComponentInParent<TabletItemsSection>();
    }

    public override void ShowButtons()
    {
        // Trash availability is set before branching, so it is updated whether or not the item has
        // a task.
        trashButton.SetEnabled(GetComponentInParent<TabletCanvas>().IsItemTrashable(currentItem));
        if (currentItem.HasTask)
        {
            ShowTaskSlider();
        }
        else
        {
            ShowItemButtons();
        }
    }

    /// <summary>
    /// Every inventory item can be chosen; the ID argument is not used.
    /// </summary>
    public override bool IsItemChoosable(string inventoryItemID = "")
    {
        return true;
    }

    private void ShowTaskSlider()
    {
        buttonsBlock.SetActive(false);
        sliderBlock.SetActive(true);

        sliderBlock.GetComponent<RunningTask>().Initialize(currentItem.Task, true);
    }

    private void ShowItemButtons()
    {
        buttonsBlock.SetActive(true);
        sliderBlock.SetActive(false);

        lockButton.SetLockButton(currentItem.Locked, GameManager.Instance.Game.GamePhase == GamePhase.StartDay);
        // A task button needs StartDay, a matching flag on the item, and at least one available
        // employee of the needed type.
        estimateButton.SetEnabled(GameManager.Instance.Game.GamePhase == GamePhase.StartDay &&
                                  !currentItem.EstimatedByExpert                           &&
                                  GameManager.Instance.Game.Shop.GetHighestLevelAvailableEmployeeOfType(EmployeeType.EXPERT) != null);
        repairButton.SetEnabled(GameManager.Instance.Game.GamePhase == GamePhase.StartDay && currentItem.CanBeRepaired &&
                                GameManager.Instance.Game.Shop.GetHighestLevelAvailableEmployeeOfType(EmployeeType.RESTORER) != null);
        forgeButton.SetEnabled(GameManager.Instance.Game.GamePhase == GamePhase.StartDay && currentItem.CanBeForged &&
                                GameManager.Instance.Game.Shop.GetHighestLevelAvailableEmployeeOfType(EmployeeType.FORGER) != null);
        // During StartDay an item identified as fake shows the replica button in place of the
        // forge button; outside StartDay the forge button stays visible but disabled by the phase
        // check.
        bool itemIsIdentifiedAsFake = GameManager.Instance.Game.GamePhase == GamePhase.StartDay && currentItem.IdentifiedAsFake;
        forgeButton.gameObject.SetActive(!itemIsIdentifiedAsFake);
        _replicaButton.gameObject.SetActive(itemIsIdentifiedAsFake);
        _addToPersonalCollectionButton.SetEnabled(GameManager.Instance.Game.GamePhase == GamePhase.StartDay);
    }

    public void ScanItemButton()
    {
        tabletCanvas.ShowScanItemFromInventory(currentItem);
    }

    public void LockButton()
    {
        currentItem.Locked = !currentItem.Locked;
        lockButton.SetLockButton(currentItem.Locked, GameManager.Instance.Game.GamePhase == GamePhase.StartDay);

        // Locking changes whether the item can be trashed, so the trash button is checked again.
        trashButton.SetEnabled(GetComponentInParent<TabletCanvas>().IsItemTrashable(currentItem));

        tabletItemsSection.UpdateItemAssetIcons(currentItem.Id);

        if (currentItem.Locked)
        {
            SoundManager.Instance.PlayLockSound();
        }
        else
        {
            SoundManager.Instance.PlayUnlockSound();
        }
        
        tabletCanvas.UpdateItemsOnShelves();
    }

    public void TrashButton()
    {
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this, 
                                                               TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), 
                                                               LocalizationManager.Instance.GetTextByKey("uSureTrashItem"), 
                                                               nameof(TrashWindowButton));
    }

    private void TrashWindowButton()
    {
        SoundManager.Instance.PlayTrashItemSound();
        
        RemoveItemFromInventory();
    }

    public void EstimateButton() // Triggered by button
    {
        TaskButton(EmployeeType.EXPERT);
    }

    public void RepairButton() // Triggered by button
    {
        TaskButton(EmployeeType.RESTORER);
    }

    public void ForgeButton() // Triggered by button
    {
        TaskButton(EmployeeType.FORGER);
    }

    public void OnReplicaButtonPressed()
    {
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this, 
                                                              TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), 
                                                              LocalizationManager.Instance.GetTextByKey("uSureReplicaItem"), 
                                                              nameof(MakeReplicaItem), 
                                                              true);
    }

    private void MakeReplicaItem()
    {
        currentItem.ConvertToReplica(GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));
        // Re-initializes the panel so the converted item and its buttons are redrawn.
        Initialize(currentItem.Id);
        tabletItemsSection.UpdateItemAssetIcons(currentItem.Id);
    }

    public void OnAddToPersonalCollectionButton()
    {
        // The full-collection check runs before confirmation; the item leaves the inventory only
        // if AddTrophyHallPersonalCollectionInventoryItem returns true.
        if (GameManager.Instance.LifetimeStats.TrophyHallPersonalCollection.Count >= GlobalConstants.TROPHY_HALL_PERSONAL_COLLECTION_SLOTS)
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(
                TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), 
                LocalizationManager.Instance.GetTextByKey("trophyHallWarningPersonalCollectionFull"));
            return;
        }
        
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this, 
                                                              TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), 
                                                              LocalizationManager.Instance.GetTextByKey("trophyHallWarningAddToPersonalCollection"), 
                                                              nameof(AddToPersonalCollection));
    }

    private void AddToPersonalCollection()
    {
        if (GameManager.Instance.LifetimeStats.AddTrophyHallPersonalCollectionInventoryItem(currentItem))
        {
            SoundManager.Instance.PlayFuckYeahSound();
            RemoveItemFromInventory();
        }
    }

    private void RemoveItemFromInventory()
    {
        // The index is taken before removal so a neighbour can be selected. If another item slid
        // into that index it is shown, otherwise the previous one is shown; e.g. with 5 filled
        // slots, removing index 4 leaves 4, so index 3 is shown. With nothing left the ID stays
        // null.
        int index           = GameManager.Instance.Game.Shop.Inventory.IndexOf(GameManager.Instance.Game.Shop.GetInventoryItem(currentItem.Id));
        GameManager.Instance.Game.Shop.RemoveItem(currentItem.Id);
        string itemIdToShow = null;
        if (GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots != 0)
        {
            if (index != GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots)
            {
                itemIdToShow = GameManager.Instance.Game.Shop.Inventory[index].Id;
            }
            else
            {
                itemIdToShow = GameManager.Instance.Game.Shop.Inventory[index - 1].Id;
            }
        }

        tabletItemsSection.ShowItems(itemIdToShow);
        tabletCanvas.UpdateItemsOnShelves();
    }

    private void TaskButton(EmployeeType employeeType)
    {
        // The task is created before confirmation and kept in newTask; it is added to the game
        // only when BeginTaskWindowButton runs.
        newTask = GameManager.Instance.Game.CreateTask(currentItem.Id, employeeType);

        bool canAffordToPay = GameManager.Instance.Game.Cash >= newTask.Cost;
        // OK is disabled and an insufficient-cash note is shown when cash is below the task cost.
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this, 
                                                               LocalizationManager.Instance.GetTextByKey("employeeTaskRequested"),
                                                               TextService.RequestedTaskDescription(GameManager.Instance.Game.Shop.GetEmployee(newTask.EmployeeId), newTask), 
                                                               nameof(BeginTaskWindowButton), 
                                                               executeSoundOnButtonPressed: true, 
                                                               okButtonEnabled: canAffordToPay, 
                                                               canAffordToPay ? null : TextService.InsufficientSomething(TextService.Cash()));
    }

    private void BeginTaskWindowButton()
    {
        GameManager.Instance.Game.AddTask(newTask);
        // Redraws the panel for the task's item, then refreshes the shelves and icons.
        Initialize(newTask.InventoryItemId);
        tabletCanvas.UpdateItemsOnShelves();
        tabletItemsSection.UpdateItemAssetIcons(currentItem.Id);
        SoundManager.Instance.PlayBeginTaskSound();
    }

    public void InfoButton() // Triggered by button
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(
            TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("inventorySlots")), TextService.InventorySectionInfoButton());
    }
}
