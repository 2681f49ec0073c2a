/*
 * Tablet home screen: each time it is enabled it refreshes the player's avatar, nickname, fame
 * level name and employee and inventory slot usage. Every button plays the tablet click sound and
 * then asks the parent TabletCanvas to switch to its section.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Localization;

public class TabletSectionSelection : MonoBehaviour
{
  [SerializeField] private Image avatarPortrait;
  [SerializeField] private TextMeshProUGUI playerName;
  [SerializeField] private TextMeshProUGUI playerLevel;
  [SerializeField] private TextMeshProUGUI employeesNumber;
  [SerializeField] private TextMeshProUGUI itemsNumber;

  private TabletCanvas tabletCanvas;

  private void Awake()
  {
    // Cached once in Awake; every button below depends on this component sitting under a
    // TabletCanvas.
    tabletCanvas = GetComponentInParent<TabletCanvas>();
  }

  private void OnEnable()
  {
    // Refreshed in OnEnable rather than Start, so the summary is current each time the screen is
    // reopened.
    avatarPortrait.sprite = AssetBundleManager.Instance.GetAvatarPortraitImage(GameManager.Instance.Game.Player.AvatarId);
    playerName.text = GameManager.Instance.Game.Player.Nickname;
    playerLevel.text = FameLevelMethods.GetName(GameManager.Instance.Game.FameLevel);
    // Both slot counts are formatted by TextService as filled against total.
    employeesNumber.text = TextService.GetActualValueOnTotalValue(GameManager.Instance.Game.Shop.NumberOfFilledEmployeeSlots, GameManager.Instance.Game.Shop.NumberOfTotalEmployeeSlots);
    itemsNumber.text = TextService.GetActualValueOnTotalValue(GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots, GameManager.Instance.Game.Shop.NumberOfTotalInventorySlots);
  }

  public void PlayerSectionButton()
  {
    SoundManager.Instance.PlayTabletButtonSound();
    tabletCanvas.ShowPlayerSection();
  }

  public void EmployeesSectionButton()
  {
    SoundManager.Instance.PlayTabletButtonSound();
    tabletCanvas.ShowEmployeesSection();
  }

  public void ItemsSectionButton()
  {
    SoundManager.Instance.PlayTabletButtonSound();
    tabletCanvas.ShowItemsSection();
  }

  public void ShopSectionButton()
  {
    SoundManager.Instance.PlayTabletButtonSound();
    tabletCanvas.ShowShopSection();
  }

  public void StatisticsSectionButton()
  {
    SoundManager.Instance.PlayTabletButtonSound();
    tabletCanvas.ShowStatisticsSection();
  }

  public void WorldSectionButton()
  {
    SoundManager.Instance.PlayTabletButtonSound();
    tabletCanvas.ShowWorldSection();
  }

  public void OnBankButtonPressed() {
    SoundManager.Instance.PlayTabletButtonSound();
    tabletCanvas.ShowBankSection();
  }

  public void MyHomeSectionButton()
  {
    SoundManager.Instance.PlayTabletButtonSound();
    tabletCanvas.ShowMyHomeSection();
  }
}
