/*
 * Displays one trophy hall item in an OK window: its name, full description, stamps and item
 * visuals. A trash button appears only on the personal collection tab. Trash opens a confirmation
 * panel. Confirming removes the item by id from the lifetime stats, saves them, raises
 * PersonalCollectionItemDeleted and closes the window, while cancelling only hides the panel.
 * Initialize must run before a delete is confirmed, because that step reads the stored item.
 */
using System;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class TrophyHallItemDetailsWindow : MonoBehaviour
{
    [SerializeField] private ItemAsset _itemAsset;
    [SerializeField] private Button _trashButton, _deleteConfirmationWindowOkButton, _deleteConfirmationWindowCancelButton;
    [SerializeField] private Transform _deleteConfirmationWindow;
    [SerializeField] private StampsContainer _stampsContainer;
    [SerializeField] private ScanItemBackgroundBlock _scanItemBackgroundBlock;

    private InventoryItem _currentItemDisplayed;

    /// <summary>
    /// Static and without arguments, so listeners learn that a deletion happened but not which item
    /// was removed.
    /// </summary>
    public static event Action PersonalCollectionItemDeleted;

    #region Unity Methods

    private void Awake() {
        _deleteConfirmationWindowOkButton.onClick.AddListener(OnDeleteConfirmationWindowOkButtonPressed);
        _deleteConfirmationWindowCancelButton.onClick.AddListener(OnDeleteConfirmationWindowCancelButtonPressed);
        _trashButton.onClick.AddListener(OnDeleteButtonPressed);
    }

    private void OnDestroy() {
        _trashButton.onClick.RemoveAllListeners();
        _deleteConfirmationWindowOkButton.onClick.RemoveAllListeners();
        _deleteConfirmationWindowCancelButton.onClick.RemoveAllListeners();
    }

    #endregion

    public void Initialize(InventoryItem inventoryItem, bool isPersonalCollectionTab) {
        _currentItemDisplayed = inventoryItem;
        // Each display starts with the confirmation panel closed.
        _deleteConfirmationWindow.gameObject.SetActive(false);
        _scanItemBackgroundBlock.Initialize(_currentItemDisplayed.Item.BaseItem.Name);;
        _itemAsset.Initialize(inventoryItem.Item, false, false);
        string descriptionText = inventoryItem.GetDescription(ItemDescriptionType.FULL);

        GetComponentInChildren<GenericWindow>().InitializeOkWindow(inventoryItem.Item.BaseItem.Name, descriptionText, "CloseButton", true);
        _stampsContainer.ActivateStamps(inventoryItem, false, false);
        // Only items opened from the personal collection tab can be deleted.
        _trashButton.gameObject.SetActive(isPersonalCollectionTab);
        SoundManager.Instance.PlayPopupSound();
    }

    private void OnDeleteButtonPressed() {
        SoundManager.Instance.PlayAlertSound();
        _deleteConfirmationWindow.gameObject.SetActive(true);
    }

    private void OnDeleteConfirmationWindowOkButtonPressed() {
        SoundManager.Instance.PlayTrashItemSound();
        // The item is removed before the save so the saved stats no longer contain it. The event
        // fires after saving, so listeners see the updated collection.
        GameManager.Instance.LifetimeStats.RemoveTrophyHallPersonalCollectionInventoryItem(_currentItemDisplayed.Id);
        SaveService.SaveLifetimeStats(GameManager.Instance.LifetimeStats, true);
        PersonalCollectionItemDeleted?.Invoke();
        _deleteConfirmationWindow.gameObject.SetActive(false);
        AllWindowsCanvas.Instance.CloseButton();
    }

    private void OnDeleteConfirmationWindowCancelButtonPressed() {
        SoundManager.Instance.PlayChoiceButtonSound();
        _deleteConfirmationWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs a ShareManager component on this same GameObject.
    /// </summary>
    public void ShareButton() {
        GetComponent<ShareManager>().Share(ShareType.ITEM);
    }
}
