/*
 * Catalogue entry for one item kind (price, rarity, year range, size, category, sprite and flavor
 * text key), mapped to a SQLite table keyed by Id. Name and FlavorText are computed from
 * localization when read and are marked [Ignore], so they are not columns. YearMax may hold a
 * marker value that is swapped for the current year on its first read outside database generation.
 */
using Localization;
using SQLite;
using System;
using UnityEngine;

[Serializable]
public class BaseItem
{
  [SerializeField]
  private int id;
  [SerializeField]
  private int price;
  [SerializeField]
  private Rarity rarity;
  [SerializeField]
  private int yearMin;
  [SerializeField]
  private int yearMax;
  [SerializeField]
  private bool isLarge;
  [SerializeField]
  private ItemCategory category;
  [SerializeField]
  private string spriteName;
  [SerializeField]
  private string flavorTextKey;

  [PrimaryKey]
  public int Id
  {
    get => this.id;
    set => this.id = value;
  }

  public int Price
  {
    get => this.price;
    set => this.price = value;
  }

  public Rarity Rarity
  {
    get => this.rarity;
    set => this.rarity = value;
  }

  public int YearMin
  {
    get => this.yearMin;
    set => this.yearMin = value;
  }

  public int YearMax
  {
    get
    {
      // While the database is being generated the marker is left in place, so the marker is what
      // gets stored. At runtime the first read writes DateTime.Now.Year back into the field, so
      // later reads and serialization see that year.
      if (this.yearMax == CSVLoader.MAX_YEAR_USE_CURRENT_YEAR && !DatabaseManager.Instance.GetIsGenerateDatabase())
        this.yearMax = DateTime.Now.Year;
      return this.yearMax;
    }
    set => this.yearMax = value;
  }

  public bool IsLarge
  {
    get => this.isLarge;
    set => this.isLarge = value;
  }

  public ItemCategory Category
  {
    get => this.category;
    set => this.category = value;
  }

  public string FlavorTextKey
  {
    get => this.flavorTextKey;
    set => this.flavorTextKey = value;
  }

  public string SpriteName
  {
    get => this.spriteName;
    set => this.spriteName = value;
  }

  [Ignore]
  public string Name
  {
    // The localization key is "itemName" followed by the id; id 42 reads the key itemName42.
    get => TextService.Capitalize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("itemName" + this.id.ToString()));
  }

  [Ignore]
  public string FlavorText
  {
    get
    {
      // A non-empty FlavorTextKey is parsed to an ItemFlavorTextKey and its text is used;
      // otherwise the category's generic flavor text is returned.
      return !string.IsNullOrEmpty(this.flavorTextKey) ? ItemFlavorTextKeyMethods.GetFlavorText(ItemFlavorTextKeyMethods.ParseItemFlavorTextKey(this.flavorTextKey)) : ItemCategoryMethods.GetFlavorText(this.category);
    }
  }

  public override string ToString()
  {
    return string.Format("[BaseItem: Id={0}, Price={1}, Rarity={2}, YearMin={3}, YearMax={4}, IsLarge={5}, Category={6}, SpriteName={7}, FlavorTextKey={8}]", this.id, this.price, this.rarity, this.yearMin, this.yearMax, this.isLarge, this.category.ToString(), this.spriteName, this.flavorTextKey);
  }
}
