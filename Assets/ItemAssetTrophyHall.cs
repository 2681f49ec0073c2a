/*
 * Wires every Button under this object, including inactive ones, to open the trophy hall details
 * window for the stored inventory item. Whether this object sits under a PersonalCollectionWindow
 * is checked once in Awake and passed on to that window. Initialize must run before a click so the
 * window receives an item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAssetTrophyHall : MonoBehaviour
{
    Button[] _buttons = new Button[2];
    ItemAsset _itemAsset;
    InventoryItem _inventoryItem;
    bool _isChildOfPersonalCollectionWindow;

    void Awake()
    {
        _itemAsset = GetComponent<ItemAsset>();

        _buttons = GetComponentsInChildren<Button>(true);
        foreach (Button button in _buttons)
        {
            button.onClick.AddListener(OnButtonPressed);
        }
        _isChildOfPersonalCollectionWindow = GetComponentInParent<PersonalCollectionWindow>() != null;
    }
    void OnDestroy()
    {
        foreach (Button button in _buttons)
        {
            button.onClick.RemoveAllListeners();
        }
    }

    public void Initialize(InventoryItem inventoryItem)
    {
        _inventoryItem = inventoryItem;
        _itemAsset.Initialize(inventoryItem.Item);
    }

    void OnButtonPressed()
    {
        AllWindowsCanvas.Instance.ShowTrophyHallItemDetailsWindow(_inventoryItem, _isChildOfPersonalCollectionWindow);
    }

}
