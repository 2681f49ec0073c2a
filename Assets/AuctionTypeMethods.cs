/*
 * Extension methods giving an AuctionType's localized name, the fame level it requires and the
 * lowest item rarity it uses. IsFameLevelEnoughForAuction builds on the fame lookup, and both
 * lookups log and throw for any value they don't list.
 */
using Localization;
using System;
using UnityEngine;

public static class AuctionTypeMethods
{
	public static string GetName(this AuctionType auctionType)
	{
		// The key is "auction" followed by the member name, lowercased and then passed through
		// TextService.Capitalize.
		return MonoSingleton<LocalizationManager>.Instance.GetTextByKey("auction" + TextService.Capitalize(auctionType.ToString().ToLower()));
	}

	public static FameLevel GetFameLevelNeededByAuctionType(this AuctionType auctionType)
	{
		switch (auctionType)
		{
		case AuctionType.STORAGE:
			return FameLevel.APPRENTICE;
		case AuctionType.BUY:
		case AuctionType.SELL:
			return FameLevel.BEGINNER;
		default:
		{
			Debug.LogError("GetFameLevelNeededByAuctionType: AuctionType " + auctionType.ToString() + " non previsto");
			throw new UnityException();
		}
		}
	}

	public static bool IsFameLevelEnoughForAuction(this AuctionType auctionType, FameLevel fameLevel)
	{
		// FameLevel values are compared by declaration order, so any level declared at or after
		// the required one passes.
		return fameLevel >= auctionType.GetFameLevelNeededByAuctionType();
	}

	public static Rarity GetMinimumItemRarity(this AuctionType auctionType)
	{
		switch (auctionType)
		{
		case AuctionType.STORAGE:
		case AuctionType.BUY:
		case AuctionType.SELL:
			return Rarity.RARE;
		default:
		{
			Debug.LogError("GetMinimumItemRarity: AuctionType " + auctionType.ToString() + " non previsto");
			throw new UnityException();
		}
		}
	}
}
