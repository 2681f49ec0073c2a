/*
 * Lookups for each rarity: parsing, localized names, display colors, and numeric modifiers for
 * fake chance and pricing. Parsing and color lookup log unknown input and fall back to COMMON and
 * black. The two price-modifier methods throw a UnityException for rarities they do not cover.
 */
using System;
using UnityEngine;

using Localization;

public static class RarityMethods {
	/// <summary>
	/// Opaque Color32 values; GetTextColor returns them as Color through Unity's implicit
	/// conversion, which scales channels from 0–255 to 0–1.
	/// </summary>
	private static readonly Color32 COLOR_COMMON = new Color32(104, 104, 104, 255);
	private static readonly Color32 COLOR_UNCOMMON = new Color32(87, 246, 87, 255);
	private static readonly Color32 COLOR_RARE = new Color32(75, 100, 223, 255);
	private static readonly Color32 COLOR_EPIC = new Color32(154, 59, 201, 255);
	private static readonly Color32 COLOR_LEGENDARY = new Color32(255, 174, 75, 255);
	private static readonly Color32 COLOR_MYTHIC = new Color32(52, 226, 255, 255);

	// Methods

	public static Rarity ParseRarity(string rarityString) {
		// Null, empty or unknown strings are logged and fall back to COMMON.
		try {
			if (!string.IsNullOrEmpty(rarityString)) {
				return (Rarity)Enum.Parse(typeof(Rarity), rarityString.ToUpper());
			}
		} catch (Exception e) {
			Debug.LogError("Cannot parse Rarity " + e.Message);
		}
		Debug.LogError("Cannot parse Rarity " + rarityString);
		return Rarity.COMMON;
	}

	public static string GetEnumName() {
		return TextService.Capitalize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("rarity"));
	}

	public static string GetName(this Rarity rarity) {
		return MonoSingleton<LocalizationManager>.Instance.GetTextByKey("rarity" + TextService.Capitalize(rarity.ToString().ToLower()));
	}

	public static Color GetTextColor(this Rarity rarity) {
		switch (rarity) {
			case Rarity.COMMON:
				return COLOR_COMMON;
			case Rarity.UNCOMMON:
				return COLOR_UNCOMMON;
			case Rarity.RARE:
				return COLOR_RARE;
			case Rarity.EPIC:
				return COLOR_EPIC;
			case Rarity.LEGENDARY:
				return COLOR_LEGENDARY;
			case Rarity.MYTHIC:
				return COLOR_MYTHIC;
			default:
				Debug.LogError("GetColor of an unknown Rarity " + rarity.ToString());
				return Color.black;
		}
	}

	/// <summary>
	/// Gets the fake probability range.
	/// For ex. if a COMMON items can't be fake, the function returns 0.
	/// </summary>
	public static float GetFakeProbabilityRange(this Rarity rarity) {
		// An unlisted rarity returns 0, the same as COMMON.
		switch (rarity) {
			case Rarity.COMMON:
				return 0f;	
			case Rarity.UNCOMMON:
				return 0.05f;
			case Rarity.RARE:
				return 0.05f;
			case Rarity.EPIC:
				return 0.08f;
			case Rarity.LEGENDARY:
				return 0.1f;
			case Rarity.MYTHIC:
				return 0.1f;
			default:
				return 0f;
		}
	}

	/// <summary>
	/// Only COMMON through EPIC are covered, so LEGENDARY and MYTHIC reach the throw.
	/// </summary>
	public static float GetPriceModifierForProductionYearRarity(this Rarity rarity) {
		switch (rarity) {
			case Rarity.COMMON:
				return 1f;
			case Rarity.UNCOMMON:
				return 2f;
			case Rarity.RARE:
				return 3f;
			case Rarity.EPIC:
				return 4f;
		}
		throw new UnityException("No priceModifier for rarity " + rarity.ToString());
	}

	public static float GetPriceModifierForAuctionSell(this Rarity rarity) {
		// Only RARE through MYTHIC are covered, so COMMON and UNCOMMON throw and RARE yields 0.
		switch (rarity) {
			case Rarity.RARE:
				return 0f;
			case Rarity.EPIC:
				return 0.025f;
			case Rarity.LEGENDARY:
				return 0.05f;
			case Rarity.MYTHIC:
				return 0.075f;
		}
		throw new UnityException("No priceModifier for rarity " + rarity.ToString());
	}
}
