/*
 * Shows one inventory slot. The item's picture goes to an ItemAsset, task icons and stamps are
 * switched on or off from the item's state, and the item's Id is kept so a caller can tell which
 * item the slot shows. Initialize is the entry point and also accepts null for an empty slot,
 * which disables the button and blanks the picture. Selection is held only in the active state of
 * the selection circle, so SetSelection and IsSelected always agree.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InventoryItemAsset : MonoBehaviour
{
    [SerializeField] Button itemButton;
    [SerializeField] private ItemAsset itemAsset;
    [SerializeField] private GameObject selectionCircle;
    [SerializeField] private Transform taskIconLock;
    [SerializeField] private Transform taskIconEstimate;
    [SerializeField] private Transform taskIconRepair;
    [SerializeField] private Transform taskIconForge;
    [SerializeField] Transform stampIconPawned;
    [SerializeField] Transform stampIconEstimated;
    [SerializeField] Transform stampIconFake;
    [SerializeField] Transform stampIconReplica;
    [SerializeField] Transform stampIconStolen;
    [SerializeField] Transform stampIconVeryGoodCondition;


    /// <summary>
    /// Set only when Initialize gets a non-null item; an empty slot keeps whatever Id it held
    /// before.
    /// </summary>
    private string inventoryItemID;

    public void Initialize(InventoryItem inventoryItem, bool usePhotoFrameForLargeItems = true, bool darken = false)
    {
        // Runs before the null check because SetIcons handles null itself: every condition there
        // begins with inventoryItem != null, so an empty slot hides every icon and stamp.
        SetIcons(inventoryItem);

        if (inventoryItem == null)
        {
            itemButton.interactable = false;
            itemAsset.Invisibilize();
        }
        else
        {
            itemButton.interactable = true;
            inventoryItemID = inventoryItem.Id;
            itemAsset.Initialize(inventoryItem.Item, usePhotoFrameForLargeItems, darken);
        }
    }

    public void SetSelection(bool selectionOn)
    {
        selectionCircle.SetActive(selectionOn);
    }

    #region Properties

    public string InventoryItemID { get { return inventoryItemID; } }
    /// <summary>
    /// Reads the circle's own active flag, so there is no separate selection field to keep in sync.
    /// </summary>
    public bool IsSelected { get { return selectionCircle.activeSelf; } }

    #endregion Properties

    #region Icons

    public void SetIcons(InventoryItem inventoryItem)
    {
        // The lock icon appears only for a locked item with no task; once a task exists, that
        // task's own icon is shown instead.
        taskIconLock.gameObject.SetActive(inventoryItem != null && inventoryItem.Locked && !inventoryItem.HasTask);
        // ESTIMATE and ESTIMATE_WITH_TREASURE share the estimate icon; HasTask is checked before
        // Task is read, here and in the checks below.
        taskIconEstimate.gameObject.SetActive(inventoryItem != null
               && inventoryItem.HasTask
               && (inventoryItem.Task.Type == InventoryItemTaskType.ESTIMATE
                   || inventoryItem.Task.Type == InventoryItemTaskType.ESTIMATE_WITH_TREASURE));
        taskIconRepair.gameObject.SetActive(inventoryItem != null
               && inventoryItem.HasTask
               && inventoryItem.Task.Type == InventoryItemTaskType.RESTORE);
        taskIconForge.gameObject.SetActive(inventoryItem != null
               && inventoryItem.HasTask
               && inventoryItem.Task.Type == InventoryItemTaskType.FORGE);
        // The pawned stamp covers both PAWN_ESCAPE and PAWN_RETURN tasks.
        stampIconPawned.gameObject.SetActive(inventoryItem != null
               && inventoryItem.HasTask
               && (inventoryItem.Task.Type == InventoryItemTaskType.PAWN_ESCAPE
                   || inventoryItem.Task.Type == InventoryItemTaskType.PAWN_RETURN));
        stampIconEstimated.gameObject.SetActive(inventoryItem != null && inventoryItem.EstimatedByExpert);
        stampIconFake.gameObject.SetActive(inventoryItem != null && inventoryItem.IdentifiedAsFake);
        // These three stamps read from the wrapped Item rather than from the inventory entry.
        stampIconReplica.gameObject.SetActive(inventoryItem != null && inventoryItem.Item.Replica);
        stampIconStolen.gameObject.SetActive(inventoryItem != null && inventoryItem.Item.Stolen);
        stampIconVeryGoodCondition.gameObject.SetActive(inventoryItem != null && inventoryItem.Item.ItemCondition == ItemCondition.VERY_GOOD);
    }

    #endregion
}
