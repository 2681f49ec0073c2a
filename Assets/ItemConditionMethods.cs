/*
 * Maps each ItemCondition to its localized name, text color, price multiplier and overlay sprite
 * name, and parses condition strings. Each switch covers TERRIBLE, BAD, GOOD and VERY_GOOD; any
 * other value logs an error and returns a fallback.
 */
using Localization;
using System;
using UnityEngine;

public static class ItemConditionMethods 
{
    private static readonly Color32 COLOR_TERRIBLE = new Color32(195, 49, 49, 255);
	private static readonly Color32 COLOR_BAD = new Color32(138, 95, 55, 255);
	private static readonly Color32 COLOR_GOOD = new Color32(49, 118, 26, 255);
	private static readonly Color32 COLOR_VERY_GOOD = new Color32(34, 120, 204, 255);

	private const string ITEM_CONDITION_LAYER_TERRIBLE_NAME = "itemConditionLayer_terrible";
	private const string ITEM_CONDITION_LAYER_BAD_NAME = "itemConditionLayer_bad";
	private const string ITEM_CONDITION_LAYER_GOOD_NAME = "itemConditionLayer_good";
	private const string ITEM_CONDITION_LAYER_V_GOOD_NAME = "itemConditionLayer_v_good";

	/// <summary>
	/// Input is upper-cased before parsing; an exception is logged and then falls through to the
	/// TERRIBLE fallback together with null and empty input.
	/// </summary>
	public static ItemCondition ParseItemCondition(string itemConditionString)
	{
		try
		{
			if (!string.IsNullOrEmpty(itemConditionString))
			{
				return (ItemCondition)Enum.Parse(typeof(ItemCondition), itemConditionString.ToUpper());
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("Cannot parse ItemCondition " + ex.Message);
		}
		Debug.LogError("Cannot parse ItemCondition " + itemConditionString);
		return ItemCondition.TERRIBLE;
	}

	public static string GetEnumName()
	{
		return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("itemCondition"));
	}

	public static string GetName(this ItemCondition condition)
	{
		return LocalizationManager.Instance.GetTextByKey("itemCondition" + TextService.Capitalize(condition.ToString().ToLower()));
	}

	public static Color GetTextColor(this ItemCondition itemCondition)
	{
		switch (itemCondition)
		{
			case ItemCondition.TERRIBLE:
				return COLOR_TERRIBLE;
			case ItemCondition.BAD:
				return COLOR_BAD;
			case ItemCondition.GOOD:
				return COLOR_GOOD;
			case ItemCondition.VERY_GOOD:
				return COLOR_VERY_GOOD;
			default:
				Debug.LogError("GetColor unknown for itemCondition " + itemCondition.ToString());
				// Unknown conditions render in black rather than throwing.
				return Color.black;
		}
	}

	/// <summary>
	/// Used as one factor in Item.FinalPrice; for example, with all other factors at 1, a 1000 base
	/// price gives 300 for TERRIBLE and 1200 for VERY_GOOD.
	/// </summary>
	public static float GetPriceModifier(this ItemCondition itemCondition)
	{
		switch (itemCondition)
		{
			case ItemCondition.TERRIBLE:
				return 0.3f;
			case ItemCondition.BAD:
				return 0.6f;
			case ItemCondition.GOOD:
				return 1f;
			case ItemCondition.VERY_GOOD:
				return 1.2f;
			default:
				Debug.LogError("PriceModifier unknown for itemCondition " + itemCondition.ToString());
				// Returning 0 makes the product in FinalPrice zero for an unknown condition.
				return 0;
		}
	}

	/// <summary>
	/// The returned strings name the overlay sprites for each condition; an unknown condition
	/// yields the literal "ERROR".
	/// </summary>
	public static string GetLayerSpriteName(this ItemCondition itemCondition)
	{
		switch (itemCondition)
		{
			case ItemCondition.TERRIBLE:
				return ITEM_CONDITION_LAYER_TERRIBLE_NAME;
			case ItemCondition.BAD:
				return ITEM_CONDITION_LAYER_BAD_NAME;
			case ItemCondition.GOOD:
				return ITEM_CONDITION_LAYER_GOOD_NAME;
			case ItemCondition.VERY_GOOD:
				return ITEM_CONDITION_LAYER_V_GOOD_NAME;
			default:
				Debug.LogError("ConditionLayer unknown for itemCondition " + itemCondition.ToString());
				return "ERROR";
		}
	}
}
