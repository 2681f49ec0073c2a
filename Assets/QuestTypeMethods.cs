/*
 * Parses QuestType from strings and provides a localized description and a visibility flag for
 * each type. GetDescription returns an empty string for hidden types. It builds parameterised
 * texts for quests tied to the cash goal or an item category, and otherwise looks up a key made
 * from the enum name.
 */
using UnityEngine;
using System;

using Localization;

public static class QuestTypeMethods {

	/// <summary>
	/// Unlike the other parse helpers, this one does not fall back to a default. A null input makes
	/// ToUpper throw inside the try, and it is caught, logged and rethrown as ArgumentException,
	/// just like an unknown name.
	/// </summary>
	public static QuestType ParseQuestType(string questString) {
		try {
			return (QuestType)Enum.Parse(typeof(QuestType), questString.ToUpper());
		} catch (Exception e) {
			string errorMessage = "Cannot parse Quest with value -" + questString + "-: " + e.Message;
			Debug.LogError(errorMessage);
			throw new System.ArgumentException(errorMessage);
		}
	}

	/// <summary>
	/// Returns the localized description of the QuestType.
	/// </summary>
	public static string GetDescription(this QuestType questType) {
		// Visibility is checked first, so hidden types never reach the lookups below.
		if (!questType.IsVisible()) {
			return "";
		}
		// The grandma, uncle and collector cases share helpers that differ only by the
		// ItemCategory passed in.
		if (questType == QuestType.RAPPER_REACH_BILLIONS) {
			return TextService.QuestTypeRapperReachBillionsDescription(GameManager.CASH_TO_WIN);
		} else if (questType == QuestType.GRANDMA_NEED_HOME) {
			return TextService.QuestTypeGrandmaNeedGiftDescription(ItemCategory.HOME);
		} else if (questType == QuestType.GRANDMA_NEED_APPAREL) {
			return TextService.QuestTypeGrandmaNeedGiftDescription(ItemCategory.APPAREL);
		} else if (questType == QuestType.UNCLE_NEED_LEISURE) {
			return TextService.QuestTypeUncleNeedGiftDescription(ItemCategory.LEISURE);
		} else if (questType == QuestType.COLLECTOR_NEED_HOME) {
			return TextService.QuestTypeCollectorNeedItemDescription(ItemCategory.HOME);
		} else if (questType == QuestType.COLLECTOR_NEED_LEISURE) {
			return TextService.QuestTypeCollectorNeedItemDescription(ItemCategory.LEISURE);
		} else if (questType == QuestType.COLLECTOR_NEED_APPAREL) {
			return TextService.QuestTypeCollectorNeedItemDescription(ItemCategory.APPAREL);
		} else if (questType == QuestType.COLLECTOR_NEED_CULTURE) {
			return TextService.QuestTypeCollectorNeedItemDescription(ItemCategory.CULTURE);
		} else if (questType == QuestType.COLLECTOR_NEED_WEAPON) {
			return TextService.QuestTypeCollectorNeedItemDescription(ItemCategory.WEAPON);
		}
		// The remaining visible types use "questType" plus TextService.Capitalize of the
		// lower-cased name, for example "reach_industrial" with its underscore kept.
		return MonoSingleton<LocalizationManager>.Instance.GetTextByKey("questType" + TextService.Capitalize(questType.ToString().ToLower()));
	}

	/// <summary>
	/// Returns a boolean indicating whether the questy type should be shown in the UI.
	/// </summary>
	public static bool IsVisible(this QuestType questType) {		
		// Only the listed cases are visible; every other QuestType value falls to the default and
		// is hidden.
		switch (questType) {
			case QuestType.THIEF_ROBBERY_NEED_WEAPON:
			case QuestType.POLICE_PROTECTION_GAIN_REP:
			case QuestType.REACH_INDUSTRIAL:
			case QuestType.REACH_ARTISTIC:
			case QuestType.RAPPER_REACH_SHOP:
			case QuestType.VIEW_ALL_ARTISTIC_AND_BEYOND:
			case QuestType.RAPPER_REACH_LUXURY_TOWER:
			case QuestType.RAPPER_REACH_TOWER_TOP:
			case QuestType.RAPPER_REACH_BILLIONS:
			case QuestType.GRANDMA_NEED_HOME:
			case QuestType.UNCLE_NEED_LEISURE:
			case QuestType.COLLECTOR_NEED_HOME:
			case QuestType.COLLECTOR_NEED_LEISURE:
			case QuestType.COLLECTOR_NEED_APPAREL:
			case QuestType.COLLECTOR_NEED_CULTURE:
			case QuestType.COLLECTOR_NEED_WEAPON:
			case QuestType.GRANDMA_NEED_APPAREL:
				return true;
			default:
				return false;
		}
	}
}
