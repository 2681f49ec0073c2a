/*
 * Shows a scanned inventory item: name background, asset, description, stamps and an optional
 * quick-estimate button that depends on the shop's expert employee. Initialize stores the item and
 * pawn flag that ShowItemInfo and QuickEstimateButton reuse, so it must run before either. After a
 * quick estimate the panel redraws itself from the updated item.
 */
using UnityEngine;
using TMPro;
using Localization;

public class TabletScanItem : MonoBehaviour
{
  [SerializeField] private ScanItemBackgroundBlock backgroundBlock;
  [SerializeField] private ItemAsset itemAsset;
  [SerializeField] private TextMeshProUGUI itemDescription;
  [SerializeField] private StampsContainer _stampsContainer;
  [SerializeField] private GameObject quickEstimateBlock;
  [SerializeField] private GameObject goBackButtonBlock;
  [SerializeField] private GameObject shareButton;

  private InventoryItem currentItem;
  /// <summary>
  /// Caller's pawn flag, kept so the refresh after a quick estimate matches the first display.
  /// </summary>
  private bool isAPawn;

  public void Initialize(InventoryItem inventoryItem, bool isDirectScan = false, bool showQuickEstimate = false, ItemDescriptionType itemDescriptionType = ItemDescriptionType.FULL, bool isAPawn = false)
  {
    SoundManager.Instance.PlayScanItemSound();
    currentItem = inventoryItem;
    this.isAPawn = isAPawn;
    backgroundBlock.Initialize(currentItem.Item.BaseItem.Name);
    itemAsset.Initialize(inventoryItem.Item, false, false);
    goBackButtonBlock.SetActive(!isDirectScan);
    shareButton.SetActive(ShareManager.IsShareEnabled());

    // The stamps treat the item as pawned if either the caller says so or the item itself is
    // pawned.
    ShowItemInfo(showQuickEstimate, itemDescriptionType, isAPawn || inventoryItem.IsPawned);
  }

  public void ShowItemInfo(bool showQuickEstimate, ItemDescriptionType itemDescriptionType, bool isAPawn)
  {
    itemDescription.text = currentItem.GetDescription(itemDescriptionType);
    _stampsContainer.ActivateStamps(currentItem, true, isAPawn);
    quickEstimateBlock.SetActive(showQuickEstimate);
    if (showQuickEstimate)
    {
      // Without an expert the button stays visible but disabled with a blank label; with one it is
      // enabled only while this item's estimate is unused and charges remain.
      if (GameManager.Instance.Game.Shop.HasEmployeeOfType(EmployeeType.EXPERT))
      {
        quickEstimateBlock.GetComponent<ItemButton>().SetEnabled((!currentItem.QuickEstimateUsed) && (GameManager.Instance.Game.Shop.HasExpertCharges));
        // Example: three charges and an unused estimate give "3" followed by the Charge sprite
        // tag; once the estimate is used the label is blank.
        quickEstimateBlock.transform.GetComponentInChildren<TextMeshProUGUI>().text = currentItem.QuickEstimateUsed ? "" : GameManager.Instance.Game.Shop.ExpertCharges + "<sprite name=\"Charge\">";
      }
      else
      {
        quickEstimateBlock.GetComponent<ItemButton>().SetEnabled(false);
        quickEstimateBlock.transform.GetComponentInChildren<TextMeshProUGUI>().text = "";
      }
    }
  }

  public void QuickEstimateButton()
  {
    // The returned bool picks the window; the success text uses the new and previous estimated
    // prices and whether the item was identified as fake.
    if (GameManager.Instance.Game.PerformExpertQuickEstimate(currentItem))
    {
      AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey("scanItemQuickEstimateTitle"), TextService.QuickEstimateSuccessDescription(currentItem.EstimatedPrice, currentItem.PreviousEstimatedPrice, currentItem.IdentifiedAsFake), true);
    }
    else
    {
      AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey("scanItemQuickEstimateTitle"), TextService.QuickEstimateFailDescription(), true);
    }
    // The stored isAPawn flag, or the item's own pawned state, as Initialize shows it.
    ShowItemInfo(true, ItemDescriptionType.FULL, isAPawn || currentItem.IsPawned);
  }

  public void InfoButton()
  {
    AllWindowsCanvas.Instance.ShowGenericWindow(currentItem.Item.BaseItem.Name, currentItem.Item.BaseItem.FlavorText, true);
  }

  public void ShareButton()
  {
    GetComponent<ShareManager>().Share(ShareType.ITEM);
  }
}
