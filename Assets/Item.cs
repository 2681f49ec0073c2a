/*
 * Models one game item as a shared BaseItem plus its own condition, production year, fake, stolen
 * and replica flags, and an optional context and personality. FinalRarity takes the highest rarity
 * among the base item, the production-year rarity, and the context and personality when they are
 * present. FinalPrice multiplies the base price by the year, condition, context, personality and
 * replica modifiers, unless a forced price has been set. Both call the private production-year
 * calculation, so BaseItem must be assigned first. The text properties build localized strings
 * from the same fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Localization;

[Serializable]
public class Item {
	[SerializeField]
	private BaseItem baseItem;
	public BaseItem BaseItem { get { return baseItem; } set { baseItem = value; } }

	[SerializeField]
	private ItemCondition itemCondition;
	public ItemCondition ItemCondition { get { return itemCondition; } set { itemCondition = value; } }

	[SerializeField]
	private bool fake;
	public bool Fake { get { return fake; } set { fake = value; } }

	[SerializeField]
	private bool stolen;
	public bool Stolen { get { return stolen; } set { stolen = value; } }

	[SerializeField]
	private bool replica;
	public bool Replica { get { return replica; } set { replica = value; } }

	[SerializeField]
	private ItemContext context;
	public ItemContext Context { get { return context; } set { context = value; } }
	/// <summary>
	/// A context with Id 0 counts as absent, so a default-constructed ItemContext is ignored by
	/// rarity, price and description.
	/// </summary>
	public bool HasContext { get { return (context != null) && (context.Id != 0); } }

	[SerializeField]
	private ItemPersonality personality;
	public ItemPersonality Personality { get { return personality; } set { personality = value; } }
	public bool HasPersonality { get { return (personality != null) && (personality.Id != 0); } }

	[SerializeField]
	private int productionYear;
	public int ProductionYear { get { return productionYear; } set { productionYear = value; } }

	/// <summary>
	/// DEFAULT_FORCED_PRICE_VALUE is the "not forced" marker; any other value stored through
	/// ForcedPrice replaces the computed price entirely.
	/// </summary>
	[SerializeField]
	private long forcedPrice = ItemGeneratorService.DEFAULT_FORCED_PRICE_VALUE;
	public long ForcedPrice { set { forcedPrice = value; } }
	public bool HasForcedPrice { get { return forcedPrice != ItemGeneratorService.DEFAULT_FORCED_PRICE_VALUE; } }
	public void ResetForcedPrice() { forcedPrice = ItemGeneratorService.DEFAULT_FORCED_PRICE_VALUE; }

	public Rarity FinalRarity {
		get {
			if (baseItem == null) {
				throw new MissingComponentException("BaseItem is missing, cannot calculate highest rarity");
			}

			// Rarity values are compared as ints, so the result is whichever source has the
			// largest enum value.
			int highestRarity = (int)baseItem.Rarity;
			int productionYearRarity = (int)CalculateProductionYearRangeRarity();

			if (highestRarity < productionYearRarity)
			{
				highestRarity = productionYearRarity;
			}
				
			if (HasContext) {
				int contextRarity = (int)context.Rarity;
				if (highestRarity < contextRarity)
				{
					highestRarity = contextRarity;
				}
			}
			if (HasPersonality) {
				int personalityRarity = (int)personality.Rarity;
				if (highestRarity < personalityRarity)
				{
					highestRarity = personalityRarity;
				}
			}

			return (Rarity)highestRarity;
		}
	}

	public long FinalPrice {
		get {
			// A forced price is returned before the BaseItem check, so it works even when BaseItem
			// is null.
			if (HasForcedPrice) {
				return forcedPrice;
			}

			if (baseItem == null) {
				throw new MissingComponentException("BaseItem is missing, cannot calculate final price");
			}

			float productionYearRarityPriceMod = RarityMethods.GetPriceModifierForProductionYearRarity(CalculateProductionYearRangeRarity());
			// Absent context, absent personality and non-replica items each use a neutral factor
			// of 1.
			float contextPriceModifier = 1;
			if (HasContext) {
				contextPriceModifier = context.PriceModifier;
			}
			float personalityPriceModifier = 1;
			if (HasPersonality) {
				personalityPriceModifier = personality.PriceModifier;
			}
			float replicaPriceModifier = 1;
			if (replica)
				replicaPriceModifier = ItemGeneratorService.REPLICA_PRICE_MODIFIER;
            // Example: base price 1000, year modifier 1, BAD condition 0.6, no other modifiers
            // gives 600, which is then rounded by RoundToLong and GetPriceRoundedByIncrement.
            return Utils.GetPriceRoundedByIncrement(Utils.RoundToLong(baseItem.Price * productionYearRarityPriceMod * ItemConditionMethods.GetPriceModifier(itemCondition) * contextPriceModifier * personalityPriceModifier * replicaPriceModifier), true);
		}
	}

	public string Description {
		get {
			// Each optional sentence is appended with a space only when the context or personality
			// is present, and its localized text is looked up by the key prefix plus the Id.
			string description = TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("itemDescription"), new KeyValuePair<string, string>("itemName", baseItem.Name), new KeyValuePair<string, string>("itemYear", productionYear.ToString()));

			if (HasContext)
			{
				description = description + " " + TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("itemContextDescription"), "context", LocalizationManager.Instance.GetTextByKey("itemContext" + context.Id.ToString()));
			}

			if (HasPersonality)
			{
				description = description + " " + TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("itemPersonalityDescription"), "personality", LocalizationManager.Instance.GetTextByKey("itemPersonality" + personality.Id.ToString()));
			}

			return description;
		}
	}

	public string RarityDescription {
		get {
			return TextService.GetLabelAndValue(RarityMethods.GetEnumName(), TextService.ColoredText(RarityMethods.GetTextColor(FinalRarity), RarityMethods.GetName(FinalRarity)));
		}
	}

	public string ConditionDescription {
		get {
			return TextService.GetLabelAndValue(ItemConditionMethods.GetEnumName(), TextService.ColoredText(ItemConditionMethods.GetTextColor(itemCondition), ItemConditionMethods.GetName(itemCondition)));
		}
	}
	
	public string CategoryDescription {
		get {
			return TextService.GetLabelAndValue(ItemCategoryMethods.GetEnumName(), ItemCategoryMethods.GetName(baseItem.Category));
		}
	}

	/// <summary>
	/// Places the production year within the base item's year span, split into quarters: the newest
	/// quarter is COMMON and the oldest is EPIC.
	/// </summary>
	private Rarity CalculateProductionYearRangeRarity()
	{
		if (baseItem == null)
		{
			throw new MissingComponentException("BaseItem is missing, cannot calculate highest rarity");
		}

		// Counts years from the production year up to YearMax inclusive, so producing in YearMax
		// gives 1.
		int productionYearRange = baseItem.YearMax - productionYear + 1;
		int baseItemYearRange = baseItem.YearMax - baseItem.YearMin + 1;
		// Spans shorter than four years cannot be split into four parts, so they are always
		// COMMON.
		if (baseItemYearRange < 4)
		{
			Debug.LogWarning("CalculateProductionYearRangeRarity for item id " + baseItem.Id.ToString() + "has a very short baseItemYearRange: "+ baseItemYearRange.ToString() + ", returning COMMON to avoid issues!");
			return Rarity.COMMON;
		}
		// Example: YearMin 1900, YearMax 1999 gives a span of 100; year 1990 gives
		// ceil(10*4/100.0)=1 (COMMON), 1950 gives ceil(200/100.0)=2 (UNCOMMON), and 1900 gives
		// ceil(400/100.0)=4 (EPIC).
		int fraction = Mathf.CeilToInt(productionYearRange * 4 / (float)baseItemYearRange);

		if (fraction == 1)
		{
			return Rarity.COMMON;
		}
		else if (fraction == 2)
		{
			return Rarity.UNCOMMON;
		}
		else if (fraction == 3)
		{
			return Rarity.RARE;
		}
		else if (fraction == 4)
		{
			return Rarity.EPIC;
		}

		// Reached when the production year lies outside YearMin..YearMax, which makes the fraction
		// 0 or below, or above 4.
		Debug.LogError("Could not extract rarity for year range with yearMin " + baseItem.YearMin.ToString() + ", yearMax " + baseItem.YearMax.ToString() + " and production year " + productionYear.ToString());
		return Rarity.COMMON;
	}

	public override string ToString() {
		return string.Format("[Item: BaseItem={0}, ItemCondition={1}, Fake={2}, Stolen={3}, Context={4}, Personality={5}, ProductionYear={6}, FinalPrice={7}, FinalRarity={8}]", new object[] { baseItem.ToString(), itemCondition.ToString(), fake, stolen, HasContext ? context.ToString() : "", HasPersonality ? personality.ToString() : "", productionYear, FinalPrice, FinalRarity.ToString() });
	}
}
