/*
 * Keeps running game statistics in one dictionary from GameStatType to GameStatValues, adding each
 * entry the first time it is read or written through GetStats. Gameplay code calls the public Pay,
 * Earn, Sell, Purchase and counter methods. Each one goes through Increase or
 * CheckAndIncrementMaximumValue, which update the entry and then raise the matching event so
 * listeners see the new value. Money is booked twice: once under its category and once as a signed
 * change to BALANCE. EndDayResetStats takes the day number to reset daily, weekly and monthly
 * tallies, the text methods format those tallies for display, and ToJson writes the whole object
 * out.
 */
using System;

[Serializable]
public class GameStats {
	/// <summary>
	/// Does nothing beyond the field initializer, so a new instance starts with no entries at all
	/// until some stat is first read or written.
	/// </summary>
	public GameStats() {
	}

	/// <summary>
	/// Returns the entry for a stat type, first adding a new default GameStatValues if the type is
	/// missing, so callers never get a missing-key failure. The side effect is that reads also add
	/// entries. For example, the display methods below read EARNINGS_BANK even in a game that never
	/// used the bank, which leaves an entry for it that later appears in ToString, in the reset
	/// loops and in the JSON.
	/// </summary>
	public GameStatValues GetStats(GameStatType statType) {
		if (!this.stats.ContainsKey(statType)) {
			this.stats[statType] = new GameStatValues();
		}
		return this.stats[statType];
	}

	/// <summary>
	/// Gives every stat that has an entry its daily reset, then its weekly reset if Utils reports
	/// that the day ends a week, then its monthly reset if it ends a month. The checks are
	/// independent, so a day that closes both a week and a month runs all three resets in that
	/// order. Calling GetStats inside each foreach never adds a key during enumeration, because
	/// every enumerated key already exists.
	/// </summary>
	public void EndDayResetStats(int day) {
		foreach (GameStatType statType in this.stats.Keys) {
			this.GetStats(statType).ResetDaily();
		}
		if (Utils.IsLastDayOfWeek(day)) {
			foreach (GameStatType statType in this.stats.Keys) {
				this.GetStats(statType).ResetWeekly();
			}
		}
		if (Utils.IsLastDayOfMonth(day)) {
			foreach (GameStatType statType in this.stats.Keys) {
				this.GetStats(statType).ResetMonthly();
			}
		}
	}

	/// <summary>
	/// Central write path for counters. It passes value, which is negative when coming from Pay, to
	/// the entry, then raises OnIncreaseStats. The update comes first so a handler that reads
	/// GetStats sees the new totals. The null check covers the case of no subscribers.
	/// </summary>
	private void Increase(GameStatType gameStatType, long value) {
		this.GetStats(gameStatType).Increase(value);
		if (this.OnIncreaseStats != null) {
			this.OnIncreaseStats(gameStatType, value);
		}
	}

	/// <summary>
	/// Same shape as Increase, but hands value to the entry's maximum check, which feeds the record
	/// sale and purchase prices. It then raises OnCheckAndIncrementMaximumValueStats with the
	/// offered value on every call, whether or not the value was a new record.
	/// </summary>
	private void CheckAndIncrementMaximumValue(GameStatType gameStatType, long value) {
		this.GetStats(gameStatType).CheckAndIncrementMaximumValue(value);
		if (this.OnCheckAndIncrementMaximumValueStats != null) {
			this.OnCheckAndIncrementMaximumValueStats(gameStatType, value);
		}
	}

	/// <summary>
	/// Each PayFor method books value as a positive amount under its own expense category and then,
	/// through Pay, subtracts it from BALANCE. For example, PayForShop(50) raises OnIncreaseStats
	/// twice, first (EXPENSES_SHOP, 50) and then (BALANCE, -50), so the category always moves
	/// before the balance.
	/// </summary>
	public void PayForItem(long value) {
		this.Increase(GameStatType.EXPENSES_ITEM, value);
		this.Pay(value);
	}

	public void PayForShop(long value) {
		this.Increase(GameStatType.EXPENSES_SHOP, value);
		this.Pay(value);
	}

	public void PayForSkill(long value) {
		this.Increase(GameStatType.EXPENSES_SKILL, value);
		this.Pay(value);
	}

	public void PayForEncounters(long value) {
		this.Increase(GameStatType.EXPENSES_ENCOUNTER, value);
		this.Pay(value);
	}

	public void PayForBank(long value) {
		this.Increase(GameStatType.EXPENSES_BANK, value);
		this.Pay(value);
	}

	public void PayForMyHome(long value) {
		this.Increase(GameStatType.EXPENSES_MYHOME, value);
		this.Pay(value);
	}

	/// <summary>
	/// Negates value so a positive cost lowers BALANCE; a negative cost passed in would raise it
	/// instead.
	/// </summary>
	private void Pay(long value) {
		this.Increase(GameStatType.BALANCE, -value);
	}

	/// <summary>
	/// The EarnFrom methods mirror the PayFor ones: the earnings category rises first, then BALANCE
	/// rises by the same value. EarnFromItem(120) then PayForItem(80) leaves BALANCE 40 higher
	/// while both item categories keep their full amounts.
	/// </summary>
	public void EarnFromItem(long value) {
		this.Increase(GameStatType.EARNINGS_ITEM, value);
		this.Earn(value);
	}

	public void EarnFromShop(long value) {
		this.Increase(GameStatType.EARNINGS_SHOP, value);
		this.Earn(value);
	}

	public void EarnFromEncounters(long value) {
		this.Increase(GameStatType.EARNINGS_ENCOUNTER, value);
		this.Earn(value);
	}

	public void EarnFromBank(long value) {
		this.Increase(GameStatType.EARNINGS_BANK, value);
		this.Earn(value);
	}

	public void EarnFromMyHome(long value) {
		this.Increase(GameStatType.EARNINGS_MYHOME, value);
		this.Earn(value);
	}

	/// <summary>
	/// Adds value to BALANCE unchanged, the positive side of Pay.
	/// </summary>
	private void Earn(long value) {
		this.Increase(GameStatType.BALANCE, value);
	}

	/// <summary>
	/// Records one sale: the sold counter, the highest Earned price so far, the fake-identified and
	/// stolen counters when those flags hold, and the one rarity bucket matching FinalRarity. A
	/// rarity outside the six listed cases is only logged: by then the other counters have already
	/// moved, and OnItemSold still fires. Only counters change here; BALANCE moves solely through
	/// the Pay and Earn paths.
	/// </summary>
	public void SellItem(InventoryItem inventoryItem) {
		this.Increase(GameStatType.ITEMS_SOLD, 1L);
		// Earned, not Paid, feeds the sale record; PurchaseItem uses Paid for its own record.
		this.CheckAndIncrementMaximumValue(GameStatType.ITEMS_SOLD_MAX_PRICE, inventoryItem.Earned);
		if (inventoryItem.IdentifiedAsFake) {
			this.Increase(GameStatType.ITEMS_SOLD_FAKE_IDENTIFIED, 1L);
		}
		if (inventoryItem.Item.Stolen) {
			this.Increase(GameStatType.ITEMS_SOLD_STOLEN, 1L);
		}
		switch (inventoryItem.Item.FinalRarity) {
		case Rarity.COMMON:
			this.Increase(GameStatType.ITEMS_SOLD_COMMON, 1L);
			break;
		case Rarity.UNCOMMON:
			this.Increase(GameStatType.ITEMS_SOLD_UNCOMMON, 1L);
			break;
		case Rarity.RARE:
			this.Increase(GameStatType.ITEMS_SOLD_RARE, 1L);
			break;
		case Rarity.EPIC:
			this.Increase(GameStatType.ITEMS_SOLD_EPIC, 1L);
			break;
		case Rarity.LEGENDARY:
			this.Increase(GameStatType.ITEMS_SOLD_LEGENDARY, 1L);
			break;
		case Rarity.MYTHIC:
			this.Increase(GameStatType.ITEMS_SOLD_MYTHIC, 1L);
			break;
		default:
            UnityEngine.Debug.LogError("IncrementItemsSold does not know what to do with rarity " + inventoryItem.Item.FinalRarity);
			break;
		}
		// Raised last so that listeners see every counter already updated for this sale.
		if (this.OnItemSold != null) {
			this.OnItemSold(inventoryItem);
		}
	}

	/// <summary>
	/// Purchase counterpart of SellItem with the same order and flag checks. It feeds the
	/// ITEMS_BOUGHT counters and the maximum of Paid, and ends by raising OnItemPurchased. An
	/// unknown rarity is likewise logged and skipped, without stopping the event.
	/// </summary>
	public void PurchaseItem(InventoryItem inventoryItem) {
		this.Increase(GameStatType.ITEMS_BOUGHT, 1L);
		this.CheckAndIncrementMaximumValue(GameStatType.ITEMS_BOUGHT_MAX_PRICE, inventoryItem.Paid);
		if (inventoryItem.IdentifiedAsFake) {
			this.Increase(GameStatType.ITEMS_BOUGHT_FAKE_IDENTIFIED, 1L);
		}
		if (inventoryItem.Item.Stolen) {
			this.Increase(GameStatType.ITEMS_BOUGHT_STOLEN, 1L);
		}
		switch (inventoryItem.Item.FinalRarity) {
		case Rarity.COMMON:
			this.Increase(GameStatType.ITEMS_BOUGHT_COMMON, 1L);
			break;
		case Rarity.UNCOMMON:
			this.Increase(GameStatType.ITEMS_BOUGHT_UNCOMMON, 1L);
			break;
		case Rarity.RARE:
			this.Increase(GameStatType.ITEMS_BOUGHT_RARE, 1L);
			break;
		case Rarity.EPIC:
			this.Increase(GameStatType.ITEMS_BOUGHT_EPIC, 1L);
			break;
		case Rarity.LEGENDARY:
			this.Increase(GameStatType.ITEMS_BOUGHT_LEGENDARY, 1L);
			break;
		case Rarity.MYTHIC:
			this.Increase(GameStatType.ITEMS_BOUGHT_MYTHIC, 1L);
			break;
		default:
            UnityEngine.Debug.LogError("IncrementItemsBought does not know what to do with rarity " + inventoryItem.Item.FinalRarity);
			break;
		}
		if (this.OnItemPurchased != null) {
			this.OnItemPurchased(inventoryItem);
		}
	}

	/// <summary>
	/// Adds a head count rather than 1, widening the int to long for Increase.
	/// </summary>
	public void IncrementPeople(int value) {
		this.Increase(GameStatType.TOTAL_PEOPLE, value);
	}

	public void IncrementDeals() {
		this.Increase(GameStatType.DEALS, 1L);
	}

	public void IncrementNoDeals() {
		this.Increase(GameStatType.NO_DEALS, 1L);
	}

	/// <summary>
	/// Maps task kinds onto completion counters. The two estimate kinds share one counter and the
	/// two pawn kinds share another, so they cannot be told apart afterwards. An unlisted kind is
	/// logged and counted nowhere.
	/// </summary>
	public void IncrementCompletedTask(InventoryItemTaskType inventoryItemTaskType) {
		switch (inventoryItemTaskType) {
		case InventoryItemTaskType.RESTORE:
			this.Increase(GameStatType.RESTORE_TASKS_COMPLETED, 1L);
			break;
		case InventoryItemTaskType.ESTIMATE:
		case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:
			this.Increase(GameStatType.ESTIMATE_TASKS_COMPLETED, 1L);
			break;
		case InventoryItemTaskType.FORGE:
			this.Increase(GameStatType.FORGER_TASKS_COMPLETED, 1L);
			break;
		case InventoryItemTaskType.PAWN_RETURN:
		case InventoryItemTaskType.PAWN_ESCAPE:
			this.Increase(GameStatType.PAWN_TASKS_COMPLETED, 1L);
			break;
		default:
            UnityEngine.Debug.LogError("InventoryItemTaskType " + inventoryItemTaskType + " not handled in IncrementCompletedTask");
			break;
		}
	}

	/// <summary>
	/// Counts charges used, so one call can add several; the brainwash counter below works the same
	/// way.
	/// </summary>
	public void IncrementExpertQuickEstimate(int numberOfCharges) {
		this.Increase(GameStatType.EXPERT_QUICK_TASKS_COMPLETED, numberOfCharges);
	}

	public void IncrementBrainwasherBrainwash(int numberOfCharges) {
		this.Increase(GameStatType.BRAINWASHER_TASKS_COMPLETED, numberOfCharges);
	}

	public void IncrementTreasureHuntCompleted() {
		this.Increase(GameStatType.TREASURE_HUNT_COMPLETED, 1L);
	}

	/// <summary>
	/// Hiring and firing are kept as separate counters; no net staff figure is kept here.
	/// </summary>
	public void HireEmployee() {
		this.Increase(GameStatType.EMPLOYEE_HIRED, 1L);
	}

	public void FireEmployee() {
		this.Increase(GameStatType.EMPLOYEE_FIRED, 1L);
	}

	/// <summary>
	/// Counts encounters; their money goes through PayForEncounters and EarnFromEncounters instead.
	/// </summary>
	public void EncounterCompleted() {
		this.Increase(GameStatType.ENCOUNTERS, 1L);
	}

	/// <summary>
	/// One counter per auction kind; any other kind is only logged.
	/// </summary>
	public void AuctionCompleted(AuctionType auctionType) {
		switch (auctionType) {
		case AuctionType.BUY:
			this.Increase(GameStatType.AUCTION_BUY_COMPLETED, 1L);
			break;
		case AuctionType.STORAGE:
			this.Increase(GameStatType.AUCTION_STORAGE_COMPLETED, 1L);
			break;
		case AuctionType.SELL:
			this.Increase(GameStatType.AUCTION_SELL_COMPLETED, 1L);
			break;
		default:
            UnityEngine.Debug.LogError("AuctionType " + auctionType + " not managed in AuctionCompleted");
			break;
		}
	}

	/// <summary>
	/// Counts completed loans only; no amount is recorded by this call.
	/// </summary>
	public void LoanCompleted() {
		this.Increase(GameStatType.LOANS, 1L);
	}

	/// <summary>
	/// Counts completed investments only, with no amount.
	/// </summary>
	public void InvestmentCompleted() {
		this.Increase(GameStatType.INVESTMENTS, 1L);
	}

	/// <summary>
	/// Builds the day summary. It starts with BALANCE, passed through TextService.ColoredValue and
	/// followed by a blank line. Then come each earnings and expense category, formatted as
	/// currency by the localization manager, and finally plain counts of people, items sold and
	/// items bought, one per line, with no trailing newline. Every GetStats call here can add an
	/// entry for a stat never used before.
	/// </summary>
	public string DailyStatsText() {
		string text = TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.BALANCE), TextService.ColoredValue(this.GetStats(GameStatType.BALANCE).DailyTotal, true, false, true), false, true) + "\n\n";
		// string.Concat joins the whole array in one call instead of many chained + operations.
		text = string.Concat(new string[]
		{
			text,
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ITEM), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_ITEM).DailyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_MYHOME), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_MYHOME).DailyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ENCOUNTER), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_ENCOUNTER).DailyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_BANK), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_BANK).DailyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ITEM), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_ITEM).DailyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SHOP), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_SHOP).DailyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SKILL), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_SKILL).DailyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_MYHOME), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_MYHOME).DailyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ENCOUNTER), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_ENCOUNTER).DailyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_BANK), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_BANK).DailyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.TOTAL_PEOPLE), this.GetStats(GameStatType.TOTAL_PEOPLE).DailyTotal.ToString(), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD), this.GetStats(GameStatType.ITEMS_SOLD).DailyTotal.ToString(), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT), this.GetStats(GameStatType.ITEMS_BOUGHT).DailyTotal.ToString(), false, true)
		});
		return text;
	}

	/// <summary>
	/// Same layout as DailyStatsText but reads WeeklyTotal; the period methods have to be edited
	/// together to stay alike.
	/// </summary>
	public string WeeklyStatsText() {
		string text = TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.BALANCE), TextService.ColoredValue(this.GetStats(GameStatType.BALANCE).WeeklyTotal, true, false, true), false, true) + "\n\n";
		text = string.Concat(new string[]
		{
			text,
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ITEM), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_ITEM).WeeklyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_MYHOME), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_MYHOME).WeeklyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ENCOUNTER), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_ENCOUNTER).WeeklyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_BANK), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_BANK).WeeklyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ITEM), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_ITEM).WeeklyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SHOP), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_SHOP).WeeklyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SKILL), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_SKILL).WeeklyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_MYHOME), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_MYHOME).WeeklyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ENCOUNTER), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_ENCOUNTER).WeeklyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_BANK), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_BANK).WeeklyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.TOTAL_PEOPLE), this.GetStats(GameStatType.TOTAL_PEOPLE).WeeklyTotal.ToString(), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD), this.GetStats(GameStatType.ITEMS_SOLD).WeeklyTotal.ToString(), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT), this.GetStats(GameStatType.ITEMS_BOUGHT).WeeklyTotal.ToString(), false, true)
		});
		return text;
	}

	/// <summary>
	/// Same layout again, reading MonthlyTotal.
	/// </summary>
	public string MonthlyStatsText() {
		string text = TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.BALANCE), TextService.ColoredValue(this.GetStats(GameStatType.BALANCE).MonthlyTotal, true, false, true), false, true) + "\n\n";
		text = string.Concat(new string[]
		{
			text,
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ITEM), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_ITEM).MonthlyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_MYHOME), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_MYHOME).MonthlyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ENCOUNTER), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_ENCOUNTER).MonthlyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_BANK), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_BANK).MonthlyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ITEM), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_ITEM).MonthlyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SHOP), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_SHOP).MonthlyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SKILL), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_SKILL).MonthlyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_MYHOME), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_MYHOME).MonthlyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ENCOUNTER), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_ENCOUNTER).MonthlyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_BANK), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_BANK).MonthlyTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.TOTAL_PEOPLE), this.GetStats(GameStatType.TOTAL_PEOPLE).MonthlyTotal.ToString(), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD), this.GetStats(GameStatType.ITEMS_SOLD).MonthlyTotal.ToString(), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT), this.GetStats(GameStatType.ITEMS_BOUGHT).MonthlyTotal.ToString(), false, true)
		});
		return text;
	}

	/// <summary>
	/// Whole-game version built from GameTotal. After the shared block it adds a blank line, six
	/// sold-by-rarity counts, another blank line, then six bought-by-rarity counts, each group in
	/// order from COMMON to MYTHIC.
	/// </summary>
	public string GameStatsText() {
		string text = TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.BALANCE), TextService.ColoredValue(this.GetStats(GameStatType.BALANCE).GameTotal, true, false, true), false, true) + "\n\n";
		text = string.Concat(new string[]
		{
			text,
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ITEM), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_ITEM).GameTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_MYHOME), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_MYHOME).GameTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ENCOUNTER), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_ENCOUNTER).GameTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_BANK), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EARNINGS_BANK).GameTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ITEM), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_ITEM).GameTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SHOP), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_SHOP).GameTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SKILL), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_SKILL).GameTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_MYHOME), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_MYHOME).GameTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ENCOUNTER), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_ENCOUNTER).GameTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_BANK), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(this.GetStats(GameStatType.EXPENSES_BANK).GameTotal), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.TOTAL_PEOPLE), this.GetStats(GameStatType.TOTAL_PEOPLE).GameTotal.ToString(), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD), this.GetStats(GameStatType.ITEMS_SOLD).GameTotal.ToString(), false, true),
			"\n",
			TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT), this.GetStats(GameStatType.ITEMS_BOUGHT).GameTotal.ToString(), false, true)
		});
		// Counters such as deals, tasks, stolen or fake items and the record prices appear in none
		// of these texts, only in ToString.
		text = text + "\n\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_COMMON), this.GetStats(GameStatType.ITEMS_SOLD_COMMON).GameTotal.ToString(), false, true) + "\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_UNCOMMON), this.GetStats(GameStatType.ITEMS_SOLD_UNCOMMON).GameTotal.ToString(), false, true) + "\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_RARE), this.GetStats(GameStatType.ITEMS_SOLD_RARE).GameTotal.ToString(), false, true) + "\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_EPIC), this.GetStats(GameStatType.ITEMS_SOLD_EPIC).GameTotal.ToString(), false, true) + "\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_LEGENDARY), this.GetStats(GameStatType.ITEMS_SOLD_LEGENDARY).GameTotal.ToString(), false, true) + "\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_MYTHIC), this.GetStats(GameStatType.ITEMS_SOLD_MYTHIC).GameTotal.ToString(), false, true) + "\n\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_COMMON), this.GetStats(GameStatType.ITEMS_BOUGHT_COMMON).GameTotal.ToString(), false, true) + "\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_UNCOMMON), this.GetStats(GameStatType.ITEMS_BOUGHT_UNCOMMON).GameTotal.ToString(), false, true) + "\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_RARE), this.GetStats(GameStatType.ITEMS_BOUGHT_RARE).GameTotal.ToString(), false, true) + "\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_EPIC), this.GetStats(GameStatType.ITEMS_BOUGHT_EPIC).GameTotal.ToString(), false, true) + "\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_LEGENDARY), this.GetStats(GameStatType.ITEMS_BOUGHT_LEGENDARY).GameTotal.ToString(), false, true) + "\n" + TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_MYTHIC), this.GetStats(GameStatType.ITEMS_BOUGHT_MYTHIC).GameTotal.ToString(), false, true);
		return text;
	}

	/// <summary>
	/// Debug dump listing only stats that have an entry, one "TYPE - values" line each, wrapped in
	/// "[GameStats: ...]"; an instance with no entries gives "[GameStats: \n]".
	/// </summary>
	public override string ToString() {
		string text = "";
		foreach (GameStatType gameStatType in this.stats.Keys) {
			text = string.Concat(new string[]
			{
				text,
				gameStatType.ToString(),
				" - ",
				this.GetStats(gameStatType).ToString(),
				"\n"
			});
		}
		return "[GameStats: \n" + text + "]";
	}

	/// <summary>
	/// Writes this object with Unity's JsonUtility. Any exception is logged and null is returned
	/// instead of being thrown, so callers must check the result.
	/// </summary>
	public string ToJson() {
		string result;
		try {
            result = UnityEngine.JsonUtility.ToJson(this);
		} catch (Exception ex) {
            UnityEngine.Debug.LogException(ex);
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Raised by Increase after every counter update, including the BALANCE half of each Pay and
	/// Earn call.
	/// </summary>
	public event GameStats.IncreaseStatsCallback OnIncreaseStats;

	/// <summary>
	/// Raised after every record-price check, carrying the candidate value.
	/// </summary>
	public event GameStats.CheckAndIncrementMaximumValueStatsCallback OnCheckAndIncrementMaximumValueStats;

	/// <summary>
	/// Raised at the end of PurchaseItem, after all purchase counters are updated.
	/// </summary>
	public event GameStats.ItemPurchasedCallback OnItemPurchased;

	/// <summary>
	/// Raised at the end of SellItem, after all sale counters are updated.
	/// </summary>
	public event GameStats.ItemSoldCallback OnItemSold;

	/// <summary>
	/// The single store behind every method; SerializeField lets JsonUtility write this private
	/// field in ToJson.
	/// </summary>
	[UnityEngine.SerializeField]
	private GameStatSerializableDictionary stats = new GameStatSerializableDictionary();

	/// <summary>
	/// In the two stat callbacks, value is the amount passed to the update; it is signed, so
	/// BALANCE changes from Pay arrive negative.
	/// </summary>
	public delegate void CheckAndIncrementMaximumValueStatsCallback(GameStatType gameStatType, long value);

	public delegate void IncreaseStatsCallback(GameStatType gameStatType, long value);

	/// <summary>
	/// The item callbacks receive the same InventoryItem that was passed to PurchaseItem or
	/// SellItem.
	/// </summary>
	public delegate void ItemPurchasedCallback(InventoryItem inventoryItem);

	public delegate void ItemSoldCallback(InventoryItem inventoryItem);
}
