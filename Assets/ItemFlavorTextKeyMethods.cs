/*
 * Parses ItemFlavorTextKey values from strings and looks up their localized flavor text, under a
 * key built from the capitalized lower-case enum name.
 */
using Localization;
using System;
using UnityEngine;

public static class ItemFlavorTextKeyMethods
{
	public static ItemFlavorTextKey ParseItemFlavorTextKey(string itemFlavorTextKeyString)
	{
		try
		{
			if (!string.IsNullOrEmpty(itemFlavorTextKeyString))
			{
				return (ItemFlavorTextKey)Enum.Parse(typeof(ItemFlavorTextKey), itemFlavorTextKeyString.ToUpper());
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("Cannot parse ItemFlavorTextKey " + ex.Message);
		}
		Debug.LogError("Cannot parse ItemFlavorTextKey " + itemFlavorTextKeyString);
		// Null, empty or unparsable input returns NONE after logging, instead of throwing.
		return ItemFlavorTextKey.NONE;
	}

	public static string GetFlavorText(this ItemFlavorTextKey itemFlavorTextKey)
	{
		return LocalizationManager.Instance.GetTextByKey("itemFlavorText" + TextService.Capitalize(itemFlavorTextKey.ToString().ToLower()));
	}
}
