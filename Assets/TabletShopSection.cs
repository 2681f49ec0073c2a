/*
 * Shop tab with three views sharing one image, name and description area: the owned shop, the next
 * shop to upgrade to, and a browser over all shops in database order. Each view method sets the
 * selected view button and toggles the arrows, buy button and locked overlay itself, so switching
 * views fully resets them. Buying goes through a confirmation window that leads to
 * BuyNewShopWindowButton, which buys the next shop and returns to the owned-shop view.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Localization;

public class TabletShopSection : MonoBehaviour
{
  [SerializeField] private Image shopImage;
  [SerializeField] private TextMeshProUGUI shopName;
  [SerializeField] private TextMeshProUGUI shopDescription;
  [SerializeField] private SelectableButton currentShopButton;
  [SerializeField] private SelectableButton upgradeShopButton;
  [SerializeField] private SelectableButton allShopsButton;
  [SerializeField] private TabletButton buyNextShopButton;
  [SerializeField] private GameObject prevShopButton;
  [SerializeField] private GameObject nextShopButton;
  [SerializeField] private GameObject lockedBackground;

  /// <summary>
  /// Shop IDs loaded once in Awake; positions in this list are the indices used for browsing and
  /// for locating the owned shop.
  /// </summary>
  private List<int> allShopsIDList;
  private int currentShopIndex;

  private void Awake()
  {
    allShopsIDList = DatabaseManager.Instance.DataService.GetAllShopsIDOrderedList();
  }

  private void OnEnable()
  {
    // Opening the tab always lands on the owned shop, without a click sound.
    CurrentShopButton(false);
  }

  public void CurrentShopButton(bool executeSound = true)
  {
    currentShopButton.SetSelected(true);
    upgradeShopButton.SetSelected(false);
    allShopsButton.SetSelected(false);
    SetUpgradeShopButton();
    prevShopButton.SetActive(false);
    nextShopButton.SetActive(false);
    buyNextShopButton.gameObject.SetActive(false);
    lockedBackground.SetActive(false);
    shopImage.sprite = AssetBundleManager.Instance.GetShopSprite(GameManager.Instance.Game.Shop.BaseShop.SpriteName);
    shopName.text = GameManager.Instance.Game.Shop.BaseShop.Name;
    // The owned shop is described with null as its comparison shop; the other views pass the owned
    // shop instead.
    shopDescription.text = GameManager.Instance.Game.Shop.BaseShop.GetFullDescription(null);
    if (executeSound) { SoundManager.Instance.PlayTabletButtonSound(); }
  }

  public void UpgradeShopButton()
  {
    BaseShop nextShop = DatabaseManager.Instance.DataService.GetNextBaseShop(GameManager.Instance.Game.Shop.BaseShop);
    currentShopButton.SetSelected(false);
    upgradeShopButton.SetSelected(true);
    allShopsButton.SetSelected(false);
    prevShopButton.SetActive(false);
    nextShopButton.SetActive(false);
    buyNextShopButton.gameObject.SetActive(true);
    // Buying is offered only in the StartDay phase, enabled only when cash covers the next shop's
    // rent cost; any other phase shows the availableAtMorning text, disabled.
    if (GameManager.Instance.Game.GamePhase == GamePhase.StartDay)
    {
      buyNextShopButton.Initialize(TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("buy")), LocalizationManager.Instance.GetLocalizedStringForCurrency(nextShop.RentCost), false, true), (GameManager.Instance.Game.Cash >= nextShop.RentCost));
    }
    else
    {
      buyNextShopButton.Initialize(LocalizationManager.Instance.GetTextByKey("availableAtMorning"), false);
    }
    lockedBackground.SetActive(false);
    shopImage.sprite = AssetBundleManager.Instance.GetShopSprite(nextShop.SpriteName);
    shopName.text = nextShop.Name;
    shopDescription.text = nextShop.GetFullDescription(GameManager.Instance.Game.Shop.BaseShop);
    SoundManager.Instance.PlayTabletButtonSound();
  }

  public void AllShopsButton()
  {
    AllShops();
  }

  public void BuyNewShop()
  {
    // The string names the private BuyNewShopWindowButton below, which has no other caller here,
    // so the two must be renamed together.
    AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(
      this,
      LocalizationManager.Instance.GetTextByKey("tabletShopUpgradeShop"),
      TextService.GetBuyNewShopConfirmationMessage(DatabaseManager.Instance.DataService.GetNextBaseShop(GameManager.Instance.Game.Shop.BaseShop).RentCost),
      "BuyNewShopWindowButton",
      true,
      true);
  }

  private void BuyNewShopWindowButton()
  {
    // BuyShop reports whether the purchase raised the fame level, which picks the level-up window
    // and sound over the plain buy sound.
    bool hasLeveledUp = GameManager.Instance.Game.BuyShop(DatabaseManager.Instance.DataService.GetNextBaseShop(GameManager.Instance.Game.Shop.BaseShop));
    UpdateShopAfterUpgrade();
    if (hasLeveledUp)
    {
      AllWindowsCanvas.Instance.ShowGenericWindow(
        LocalizationManager.Instance.GetTextByKey("congratulations"),
        TextService.GetLevelUpText(GameManager.Instance.Game.FameLevel),
        false);
      SoundManager.Instance.PlayLevelUpSound();
    }
    else
    {
      SoundManager.Instance.PlayBuyShopSound();
    }
  }

  public void UpdateShopAfterUpgrade()
  {
    GetComponentInParent<TabletCanvas>().ShopUpgraded();
    CurrentShopButton(false);
  }

  public void AllShops(int currentShopIndex = -1, bool executeSound = true)
  {
    // -1, the default, means start at the owned shop's index.
    this.currentShopIndex = currentShopIndex == -1 ? GetCurrentlyOwnedShopIndex() : currentShopIndex;
    currentShopButton.SetSelected(false);
    upgradeShopButton.SetSelected(false);
    allShopsButton.SetSelected(true);
    SetUpgradeShopButton();
    prevShopButton.SetActive(true);
    nextShopButton.SetActive(true);
    prevShopButton.GetComponent<Button>().interactable = (this.currentShopIndex > 0);
    nextShopButton.GetComponent<Button>().interactable = (this.currentShopIndex < (allShopsIDList.Count - 1));
    buyNextShopButton.gameObject.SetActive(false);

    BaseShop shopToShow = DatabaseManager.Instance.DataService.GetBaseShop(allShopsIDList[this.currentShopIndex]);
    // Shops up to one past the owned one are shown in full; later ones get the locked overlay and
    // their district description, and the sprite is left unchanged. Example: owning index 2, index
    // 3 shows fully and index 4 is locked.
    if (this.currentShopIndex <= (GetCurrentlyOwnedShopIndex() + 1))
    {
      lockedBackground.SetActive(false);
      shopImage.sprite = AssetBundleManager.Instance.GetShopSprite(shopToShow.SpriteName);
      shopName.text = shopToShow.Name;
      shopDescription.text = shopToShow.GetFullDescription(GameManager.Instance.Game.Shop.BaseShop);
    }
    else
    {
      lockedBackground.SetActive(true);
      shopName.text = shopToShow.Name;
      shopDescription.text = DistrictMethods.GetDescription(shopToShow.District);
    }
    if (executeSound) { SoundManager.Instance.PlayTabletButtonSound(); }
  }

  private int GetCurrentlyOwnedShopIndex()
  {
    // FindIndex matches on the owned shop's Id and yields -1 if that Id is absent.
    return allShopsIDList.FindIndex(x => x == GameManager.Instance.Game.Shop.BaseShop.Id);
  }

  public void ChangeShop(bool increment)
  {
    // Clamping keeps the index inside the list at either end; AllShops runs silent and the arrow
    // sound plays instead.
    AllShops(Mathf.Clamp(increment ? (currentShopIndex + 1) : (currentShopIndex - 1), 0, (allShopsIDList.Count - 1)), false);
    SoundManager.Instance.PlayLeftRightArrowButtonSound();
  }

  private void SetUpgradeShopButton()
  {
    // On the last shop the upgrade button is disabled and given its alternate label.
    upgradeShopButton.GetComponent<TabletButton>().SetEnabled(!IsLastShop());
    upgradeShopButton.GetComponentInChildren<TextMeshProUGUI>().text = TextService.GetUpgradeShopButtonText(IsLastShop());
  }

  private bool IsLastShop()
  {
    return GetCurrentlyOwnedShopIndex() == (allShopsIDList.Count - 1);
  }
}
