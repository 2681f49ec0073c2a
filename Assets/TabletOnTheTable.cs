using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletOnTheTable : MonoBehaviour
{
    [SerializeField] Transform inventoryStatusBlock;

    private void OnEnable()
    {
        UpdateItemsNumber();
        // The count is refreshed on enable and then on every inventory change. Unsubscribing in
        // OnDisable stops updates to a hidden tablet.
        GameManager.Instance.Game.Shop.OnChangeInventory += UpdateItemsNumber;
    }

    private void OnDisable()
    {
        GameManager.Instance.Game.Shop.OnChangeInventory -= UpdateItemsNumber;
    }

    void UpdateItemsNumber()
    {
        // This shows the filled slots against the total number of slots, also while the block is
        // hidden during an auction.
        inventoryStatusBlock.GetComponentInChildren<TextMeshProUGUI>(true).text = TextService.GetActualValueOnTotalValue(GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots, GameManager.Instance.Game.Shop.NumberOfTotalInventorySlots);
    }

    public void SetTabletVisibility(bool isVisible)
    {
        GetComponent<Image>().enabled = isVisible;
        inventoryStatusBlock.gameObject.SetActive(isVisible);
    }
}
