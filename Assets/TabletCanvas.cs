/*
 * Controls the in-game tablet through Animator triggers. Most Show methods first initialize the
 * target section, and those that can start from a closed tablet call OpenTablet before setting
 * their trigger. Open state and key handling read Animator state names on layer 0, and a coroutine
 * started in Start watches the tablet key. At end of day closing goes through a fade, and
 * ExecuteAfterFade then finishes the end of day.
 */
using UnityEngine;
using System.Collections.Generic;
using Localization;
using UnityEngine.UI;

public class TabletCanvas : MonoBehaviour
{
    [SerializeField]
    private MainGameCanvas mainGameCanvas;
    [SerializeField]
    private EndDayCanvas endDayCanvas;
    [SerializeField]
    private TabletScanItem scanItem;
    [SerializeField]
    private TabletItemsSection itemsSection;
    [SerializeField]
    private TabletEmployeesSection employeeSection;
    [SerializeField]
    private TabletScanCustomer scanCustomer;
    [SerializeField]
    private MyHomeFullscreenMode myHomeFullscreen;

    /// <summary>
    /// Counts as open whenever the current layer 0 state is anything other than TabletHidden.
    /// </summary>
    public bool isTabletOpened => (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("TabletHidden"));
    
    private void Start()
    {
        StartCoroutine(TabletButtonWatcher());
    }

    private void OnDestroy()
    {
        StopCoroutine(TabletButtonWatcher());
    }

    public void StateChange(string triggerName)
    {
        GetComponent<Animator>().SetTrigger(triggerName);
    }

    private void OpenTablet()
    {
        StateChange("OpenTablet");
        SoundManager.Instance.PlayMoveTabletSound();
    }
    
    public void CloseTablet()
    {
        // At end of day closing starts a fade, and ExecuteAfterFade does the rest; in other phases
        // the tablet closes at once.
        if (GameManager.Instance.Game.GamePhase == GamePhase.EndDay)
        {
            FaderCanvas.Instance.Fade(gameObject);
        }
        else
        {
            // In the pre-trade phase the main canvas moves on before the tablet closes.
            if (mainGameCanvas.IsPreTradePhase) mainGameCanvas.ReadyToWhatUDo();
            StateChange("CloseTablet");
            SoundManager.Instance.PlayMoveTabletSound();
        }
    }

    public void BackButton()
    {
        StateChange("goBack");
        SoundManager.Instance.PlayTabletBackButtonSound();
    }

    public void ShowMainMenu()
    {
        // Both triggers are set in the same call, opening the tablet and selecting the main menu.
        OpenTablet();
        StateChange("goMainMenu");
    }

    public void ShowPlayerSection()
    {
        StateChange("goPlayer");
    }

    public void ShowEmployeesSection(Employee employee = null)
    {
        employeeSection.Initialize(employee);
        StateChange("goEmployees");
    }

    public void ShowItemsSection(string inventoryItemID = null)
    {
        itemsSection.InitializeInventory(inventoryItemID);
        StateChange("goItems");
    }

    public void ShowShopSection()
    {
        StateChange("goShop");
    }

    public void ShowStatisticsSection()
    {
        StateChange("goStatistics");
    }
    
    public void ShowWorldSection()
    {
        StateChange("goWorld");
    }
    
    public void ShowBankSection()
    {
        StateChange("goBank");
    }
    
    public void ShowMyHomeSection()
    {
        StateChange("goMyHome");
    }

    public void ShowScanItemFromInventory(InventoryItem itemToScan)
    {
        // Opened from within the tablet, so it does not call OpenTablet and passes false for the
        // other flags.
        scanItem.Initialize(itemToScan, false, false, ItemDescriptionType.FULL, false);
        StateChange("goScanItem");
    }

    public void ShowScanItem(InventoryItem itemToScan, bool showQuickEstimate, ItemDescriptionType itemDescriptionType = ItemDescriptionType.FULL, bool isAPawn = false)
    {
        scanItem.Initialize(itemToScan, true, showQuickEstimate, itemDescriptionType, isAPawn);
        OpenTablet();
        StateChange("goScanItem");
    }

    public void ShowScanCustomer(Customer customerToScan)
    {
        scanCustomer.Initialize(customerToScan);
        OpenTablet();
        StateChange("goScanCustomer");
    }

    public void ShowChooseItemForAuction()
    {
        itemsSection.InitializeChooseItemForAuction();
        OpenTablet();
        StateChange("goChooseItemForAuction");
    }

    public void ShowChooseItemForEncounter(List<InventoryItem> filter)
    {
        itemsSection.InitializeChooseItemForEncounters(filter);
        OpenTablet();
        StateChange("goChooseItemForEncounter");
    }

    public void ShowEndDay()
    {
        OpenTablet();
        StateChange("goEndDayStatistics");
    }
    
    public void ShopUpgraded()
    {
        mainGameCanvas.InitializeShopAsset();
    }

    public bool IsItemTrashable(InventoryItem inventoryItem)
    {
        // An item can be trashed only if it is unlocked, has no task and is not the item held by
        // the current customer, matched by Id; for example, the customer's own item returns false.
        return !inventoryItem.Locked && 
               !inventoryItem.HasTask &&
               (mainGameCanvas.CurrentCustomer == null || 
                !mainGameCanvas.CurrentCustomer.HasInventoryItem || 
                mainGameCanvas.CurrentCustomer.InventoryItem.Id != inventoryItem.Id);
    }

    public void UpdateItemsOnShelves()
    {
        mainGameCanvas.InitializeItemsOnShelves();
    }

    private void ExecuteAfterFade()
    {
        // Unused assets are unloaded while the screen is faded, before the tablet closes and the
        // end of day finishes.
        Resources.UnloadUnusedAssets();
        
        StateChange("CloseTablet");
        endDayCanvas.ReadyToFinishEndDay();
    }

    public void OptionsButton()
    {
        AllWindowsCanvas.Instance.ShowOptionsWindow();
    }

    public void CloseTabletByKey()
    {
        // In a section with a back path the key goes back, or leaves the MyHome fullscreen view;
        // otherwise it closes the tablet.
        if (IsBackButtonAvailable())
        {
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("MyHomeFullscreen"))
            {
                myHomeFullscreen.CloseButton();
            }
            else
            {
                BackButton();
            }
        }
        else
        {
            CloseTablet();
        }
    }

    private bool IsBackButtonAvailable()
    {
        Animator animator = GetComponent<Animator>();
        // In these states the close key closes the tablet instead of going back.
        return !animator.GetCurrentAnimatorStateInfo(0).IsName("ScanCustomer")
               && !animator.GetCurrentAnimatorStateInfo(0).IsName("ScanItem")
               && !animator.GetCurrentAnimatorStateInfo(0).IsName("EndDayStatistics")
               && !animator.GetCurrentAnimatorStateInfo(0).IsName("MainMenu")
               && !animator.GetCurrentAnimatorStateInfo(0).IsName("ChooseItemForAuction")
               && !animator.GetCurrentAnimatorStateInfo(0).IsName("ChooseItemForEncounter");
    }

    private System.Collections.IEnumerator TabletButtonWatcher()
    {
        while (true)
        {
            // Polled each frame; after opening, one frame passes before the wait is armed again.
            yield return new WaitUntil(() => ControlsService.GetTabletKeyPressed() && IsTabletButtonUsable());
            ShowMainMenu();
            
            yield return null;
        }
    }

    private bool IsTabletButtonUsable()
    {
        // Requires at least two children: the second must be active with its Image enabled, and no
        // window may be open.
        return transform.GetChild(1).gameObject.activeSelf && transform.GetChild(1).GetComponent<Image>().enabled && AllWindowsCanvas.Instance.AreAllWindowsClosed;
    }
    
    public void TaskSliderButton(InventoryItemTask task, bool isItemSection)
    {
        if (isItemSection)
        {
            // From the items section the task leads to its employee; otherwise it leads to the
            // task's item.
            ShowEmployeesSection(GameManager.Instance.Game.Shop.GetEmployee(task.EmployeeId));
            return;
        }
        
        ShowItemsSection(task.InventoryItemId);
    }
}
