/*
 * Catalogue entry for a shop location, mapped to a SQLite table keyed by Id: fame points,
 * inventory, employee and customer slot counts, district, rent and weekly cost, and sprite. Name
 * is read from localization and kept out of the table. GetFullDescription builds the multi-line
 * text for a shop and, when given a second shop, appends the difference from it after each value.
 */
using Localization;
using SQLite;
using System;
using UnityEngine;

[Serializable]
public class BaseShop
{
  [SerializeField]
  private int id;
  [SerializeField]
  private int famePoints;
  [SerializeField]
  private int inventorySlots;
  [SerializeField]
  private int employeeSlots;
  [SerializeField]
  private int customerSlots;
  [SerializeField]
  private District district;
  [SerializeField]
  private int rentCost;
  [SerializeField]
  private int weeklyCost;
  [SerializeField]
  private string spriteName;

  [PrimaryKey]
  public int Id
  {
    get => this.id;
    set => this.id = value;
  }

  public int FamePoints
  {
    get => this.famePoints;
    set => this.famePoints = value;
  }

  public int InventorySlots
  {
    get => this.inventorySlots;
    set => this.inventorySlots = value;
  }

  public int EmployeeSlots
  {
    get => this.employeeSlots;
    set => this.employeeSlots = value;
  }

  public int CustomerSlots
  {
    get => this.customerSlots;
    set => this.customerSlots = value;
  }

  public District District
  {
    get => this.district;
    set => this.district = value;
  }

  public int RentCost
  {
    get => this.rentCost;
    set => this.rentCost = value;
  }

  public int WeeklyCost
  {
    get => this.weeklyCost;
    set => this.weeklyCost = value;
  }

  public string SpriteName
  {
    get => this.spriteName;
    set => this.spriteName = value;
  }

  [Ignore]
  public string Name
  {
    // The key is "shopName" followed by the id; id 3 reads shopName3.
    get => MonoSingleton<LocalizationManager>.Instance.GetTextByKey("shopName" + this.id.ToString());
  }

  /// <summary>
  /// The lines come in this order: district description, a blank line, fame points, inventory
  /// slots, employee slots, customer slots, a blank line, then weekly cost formatted as currency;
  /// RentCost is not included. Each difference is this shop minus the compared one, so 12 inventory
  /// slots against 8 shows 12 followed by ColoredValue(4). With a null argument no differences are
  /// appended. The weekly cost row passes different flags to ColoredValue and GetLabelAndValue from
  /// the other rows.
  /// </summary>
  public string GetFullDescription(BaseShop baseShopToCompare = null)
  {
    bool hasShopToCompare = baseShopToCompare != null;
    return this.district.GetDescription() + "\n\n" + TextService.GetLabelAndValue(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("famePoints"), this.famePoints.ToString() + (hasShopToCompare ? " " + TextService.ColoredValue(this.famePoints - baseShopToCompare.FamePoints, false, true, true) : ""), false, true) + "\n" + TextService.GetLabelAndValue(TextService.Capitalize(TextService.InventorySlots()), this.inventorySlots.ToString() + (hasShopToCompare ? " " + TextService.ColoredValue(this.inventorySlots - baseShopToCompare.InventorySlots, false, true, true) : ""), false, true) + "\n" + TextService.GetLabelAndValue(TextService.Capitalize(TextService.EmployeeSlots()), this.employeeSlots.ToString() + (hasShopToCompare ? " " + TextService.ColoredValue(this.employeeSlots - baseShopToCompare.EmployeeSlots, false, true, true) : ""), false, true) + "\n" + TextService.GetLabelAndValue(TextService.Capitalize(TextService.CustomerSlots()), this.customerSlots.ToString() + (hasShopToCompare ? " " + TextService.ColoredValue(this.customerSlots - baseShopToCompare.CustomerSlots, false, true, true) : ""), false, true) + "\n\n" + TextService.GetLabelAndValue(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("weeklyCost"), MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.weeklyCost) + (hasShopToCompare ? " " + TextService.ColoredValue(this.weeklyCost - baseShopToCompare.WeeklyCost, true, true, false) : ""), true, true);
  }

  public override string ToString()
  {
    return string.Format("[BaseShop: Id={0}, FamePoints={1}, InventorySize={2}, EmployeeSlots={3}, CustomerSlots={4}, District={5}, RentCost={6}, WeeklyCost={7}, SpriteName={8}]", this.id, this.famePoints, this.inventorySlots, this.employeeSlots, this.customerSlots, this.district.ToString(), this.rentCost, this.weeklyCost, this.spriteName);
  }
}
