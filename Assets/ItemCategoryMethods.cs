/*
 * Turns strings into ItemCategory values and ItemCategory values into localized text. Parsing
 * upper-cases the input before Enum.Parse, and the localized keys end in the enum name lower-cased
 * and then passed through TextService.Capitalize.
 */
using Localization;
using System;
using UnityEngine;

public static class ItemCategoryMethods 
{
    public static ItemCategory ParseItemCategory(string itemCategoryString)
	{
		try
		{
			if (!string.IsNullOrEmpty(itemCategoryString))
			{
				return (ItemCategory)Enum.Parse(typeof(ItemCategory), itemCategoryString.ToUpper());
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("Cannot parse ItemCategory "+ ex.Message);
		}
		// Null, empty or unparsable input ends up here, with no exception reaching the caller, and
		// CULTURE is returned as the fallback.
		Debug.LogError("Cannot parse ItemCategory " + itemCategoryString);
		return ItemCategory.CULTURE;
	}

	public static string GetEnumName()
	{
		return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("itemCategory"));
	}

	public static string GetName(this ItemCategory itemCategory)
	{
		return LocalizationManager.Instance.GetTextByKey("itemCategory" + TextService.Capitalize(itemCategory.ToString().ToLower()));
	}

	public static string GetFlavorText(this ItemCategory itemCategory)
	{
		return LocalizationManager.Instance.GetTextByKey("itemCategoryFlavorText" + TextService.Capitalize(itemCategory.ToString().ToLower()));
	}
}
