using System.Collections.Generic;
using Localization;
using UnityEngine;

/// <summary>
/// Builds the game's texts: words, speeches and descriptions from localization keys, amounts in
/// the chosen currency, and the TMP rich-text colours and sizes. Placeholders in the localized
/// texts are written {name}.
/// </summary>
public static class TextService
{
    public static readonly Color32 RED_TEXT_COLOR = new Color32(200, 40, 40, 255);
    public static readonly Color32 GREEN_TEXT_COLOR = new Color32(30, 150, 60, 255);

    /// <summary>
    /// The currencies the options step through; OptionsService.CurrencyId indexes this.
    /// </summary>
    public static readonly string[] CURRENCY_LIST = new string[] { "$", "€", "£", "¥" };

    /// <summary>
    /// The charge icon of the TMP sprite asset, as TabletScanItem writes it.
    /// </summary>
    private const string CHARGE_SPRITE = "<sprite name=\"Charge\">";

    private static string Text(string key)
    {
        return LocalizationManager.Instance.GetTextByKey(key);
    }

    private static string Currency(long amount)
    {
        return LocalizationManager.Instance.GetLocalizedStringForCurrency(amount);
    }

    /// <summary>
    /// The key of an enum member as the localization file names it: prefix plus the lowercased
    /// name with its first letter raised, e.g. ("endTradeTitle", SELLER) gives endTradeTitleSeller.
    /// </summary>
    private static string EnumKey(string prefix, System.Enum value)
    {
        return prefix + Capitalize(value.ToString().ToLower());
    }

    // ------------------------------------ Formatting ------------------------------------

    /// <summary>
    /// Raises the first letter only: "items_sold" gives "Items_sold".
    /// </summary>
    public static string Capitalize(this string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        return char.ToUpperInvariant(text[0]) + text.Substring(1);
    }

    /// <summary>
    /// Replaces every {placeholder} in the text with the value.
    /// </summary>
    public static string ReplacePlaceholders(this string text, string placeholder, string value)
    {
        return text.Replace("{" + placeholder + "}", value);
    }

    public static string ReplacePlaceholders(string text, params KeyValuePair<string, string>[] placeholders)
    {
        foreach (KeyValuePair<string, string> placeholder in placeholders)
        {
            text = text.ReplacePlaceholders(placeholder.Key, placeholder.Value);
        }
        return text;
    }

    /// <summary>
    /// TMP rich text: the text in the colour, written as #RRGGBB.
    /// </summary>
    public static string ColoredText(Color32 color, string text)
    {
        return "<color=#" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + ">" + text + "</color>";
    }

    /// <summary>
    /// TMP rich text: the text at a font size in points.
    /// </summary>
    public static string SizedText(int size, string text)
    {
        return "<size=" + size + ">" + text + "</size>";
    }

    /// <summary>
    /// A signed value coloured by whether it is good: green when good, red when bad, plain when
    /// zero. positiveIsGood false colours a rise red (a higher cost).
    /// </summary>
    public static string ColoredValue(long value, bool isCurrency = false, bool showPlusSign = true, bool positiveIsGood = true)
    {
        string text = isCurrency ? Currency(value) : LocalizationManager.Instance.GetLocalizedStringForNumber(value);
        if (value > 0 && showPlusSign)
            text = "+" + text;
        if (value == 0)
            return text;
        return ColoredText((value > 0) == positiveIsGood ? GREEN_TEXT_COLOR : RED_TEXT_COLOR, text);
    }

    /// <summary>
    /// A fraction shown as a percentage (0.5 gives 50%), coloured as ColoredValue does.
    /// </summary>
    public static string ColoredFloatToPercentageString(float value, bool showPlusSign, bool positiveIsGood)
    {
        string text = Utils.FloatToPercentageString(value);
        if (value > 0 && showPlusSign)
            text = "+" + text;
        if (value == 0)
            return text;
        return ColoredText((value > 0) == positiveIsGood ? GREEN_TEXT_COLOR : RED_TEXT_COLOR, text);
    }

    /// <summary>
    /// "Label: value". negative shows the value in red (a cost); detailed, used by the multi-line
    /// sheets, shows the label in bold.
    /// </summary>
    public static string GetLabelAndValue(string label, string value, bool negative = false, bool detailed = false)
    {
        return (detailed ? "<b>" + label + ":</b> " : label + ": ") + (negative ? ColoredText(RED_TEXT_COLOR, value) : value);
    }

    /// <summary>
    /// "filled/total", also used for "page/pages".
    /// </summary>
    public static string GetActualValueOnTotalValue(int actualValue, int totalValue)
    {
        return actualValue + "/" + totalValue;
    }

    /// <summary>
    /// "5 days left", or "5 days" without the word left.
    /// </summary>
    public static string DaysLeft(int days, bool showLeft = true)
    {
        string key = (showLeft ? "daysLeft" : "days") + (days == 1 ? "One" : "");
        return Text(key).ReplacePlaceholders("days", days.ToString());
    }

    public static string Comma()
    {
        return ", ";
    }

    public static string GetCurrencyCharacter()
    {
        return CURRENCY_LIST[OptionsService.CurrencyId];
    }

    public static string GetResolutionText(int width, int height)
    {
        return width + " x " + height;
    }

    // ------------------------------------ Words ------------------------------------

    public static string Cash() { return Capitalize(Text("cash")); }
    public static string Fake() { return Capitalize(Text("fake")); }
    public static string Stolen() { return Capitalize(Text("stolen")); }
    public static string Item() { return Capitalize(Text("item")); }
    public static string Employee() { return Capitalize(Text("employee")); }
    public static string InventorySlots() { return Text("inventorySlots"); }
    public static string EmployeeSlots() { return Text("employeeSlots"); }
    public static string CustomerSlots() { return Text("customerSlots"); }
    public static string Warning() { return Capitalize(Text("warning")); }
    public static string UnkownValue() { return Text("unknownValue"); }
    public static string NothingHappens() { return Text("nothingHappens"); }

    /// <summary>
    /// "Insufficient cash", "Insufficient inventory slots"...
    /// </summary>
    public static string InsufficientSomething(string something)
    {
        return Capitalize(Text("insufficient").ReplacePlaceholders("something", something.ToLower()));
    }

    // ------------------------------------ Speech ------------------------------------

    public static string PresentationSpeech(string fullName, CustomerType customerType)
    {
        return Text(EnumKey("presentationSpeech", customerType)).ReplacePlaceholders("name", fullName);
    }

    public static string WhatDoYouThink() { return Text("whatDoYouThink"); }
    public static string WhatsYourPrice() { return Text("whatsYourPrice"); }

    public static string MyFirstPriceIs(long offer)
    {
        return Text("myFirstPriceIs").ReplacePlaceholders("price", Currency(offer));
    }

    /// <summary>
    /// The customer's answer to the player's offer: outraged when the offer is far off (wtf),
    /// final on the last call.
    /// </summary>
    public static string MyCounterOfferIs(long customerOffer, long playerOffer, bool activateWtf, bool isLastCall)
    {
        string key = activateWtf ? "counterOfferWtf" : (isLastCall ? "counterOfferLastCall" : "counterOffer");
        return Text(key).ReplacePlaceholders("price", Currency(customerOffer)).ReplacePlaceholders("playerPrice", Currency(playerOffer));
    }

    public static string IdentifiedAsFakeByCustomer() { return Text("identifiedAsFakeByCustomer"); }
    public static string IdentifiedAsFakeByPlayer() { return Text("identifiedAsFakeByPlayer"); }
    public static string ItsFakeICallPolice() { return Text("itsFakeICallPolice"); }
    public static string BeforeEndTradeByCustomerSpeech() { return Text("beforeEndTradeByCustomer"); }
    public static string DealSpeech() { return Text("dealSpeech"); }
    public static string NoDealSpeech() { return Text("noDealSpeech"); }
    public static string AlreadySold() { return Text("alreadySold"); }

    /// <summary>
    /// The brainwash choice with the brainwasher charges the shop has now.
    /// </summary>
    public static string BrainwashButtonLabel(Game game)
    {
        return Capitalize(Text("brainwash")) + " (" + game.Shop.BrainwashCharges + CHARGE_SPRITE + ")";
    }

    // ------------------------------------ Trade and scan ------------------------------------

    public static string GetEndTradeWindowTitle(CustomerType customerType)
    {
        return Text(EnumKey("endTradeTitle", customerType));
    }

    public static string GetEndTradeWindowDescription(Customer customer, long offer)
    {
        string itemName = customer.InventoryItem != null ? customer.InventoryItem.Item.BaseItem.Name : "";
        return Text(EnumKey("endTradeDescription", customer.Type))
            .ReplacePlaceholders("item", itemName)
            .ReplacePlaceholders("price", Currency(offer));
    }

    public static string BadOfferCheckDescription(long offer)
    {
        return Text("badOfferCheckDescription").ReplacePlaceholders("price", Currency(offer));
    }

    public static string QuickEstimateSuccessDescription(long estimatedPrice, long previousEstimatedPrice, bool identifiedAsFake)
    {
        string text = Text("quickEstimateSuccess")
            .ReplacePlaceholders("price", Currency(estimatedPrice))
            .ReplacePlaceholders("previousPrice", previousEstimatedPrice > 0L ? Currency(previousEstimatedPrice) : UnkownValue());
        if (identifiedAsFake)
            text += "\n" + ColoredText(RED_TEXT_COLOR, Text("quickEstimateFake"));
        return text;
    }

    public static string QuickEstimateFailDescription() { return Text("quickEstimateFail"); }
    public static string GetCustomerAttributesInfoDescription() { return Text("customerAttributesInfo"); }

    public static string ItemEstimateDescription(long estimatedPrice)
    {
        return GetLabelAndValue(Capitalize(Text("estimate")), estimatedPrice > 0L ? Currency(estimatedPrice) : UnkownValue());
    }

    public static string ItemPaidDescription(long paid)
    {
        return GetLabelAndValue(Capitalize(Text("paid")), Currency(paid));
    }

    public static string ItemEarnedDescription(long earned)
    {
        return GetLabelAndValue(Capitalize(Text("earned")), Currency(earned));
    }

    public static string GetStampInfoDescription(StampType stampType)
    {
        return Text(EnumKey("stampInfo", stampType));
    }

    /// <summary>
    /// The label of a disabled choose button: the item is busy with a task, or not eligible.
    /// </summary>
    public static string CannotChooseItemButtonDescription(bool hasTask)
    {
        return Text(hasTask ? "cannotChooseItemHasTask" : "cannotChooseItem");
    }

    // ------------------------------------ Auction ------------------------------------

    /// <summary>
    /// The auction's description and the fame level it needs, in red when the player's is too
    /// low.
    /// </summary>
    public static string GetAuctionAdDescription(AuctionEvent auctionEvent, bool isFameLevelEnough, FameLevel fameLevelNeeded, Rarity minimumRarity)
    {
        return GetAuctionDescription(auctionEvent.AuctionType, auctionEvent.ItemsNumber, minimumRarity) + "\n\n"
            + GetLabelAndValue(Text("requiredFameLevel"), FameLevelMethods.GetName(fameLevelNeeded), negative: !isFameLevelEnough);
    }

    public static string GetAuctionDescription(AuctionType auctionType, int itemsNumber, Rarity minimumRarity)
    {
        return Text(EnumKey("auctionDescription", auctionType))
            .ReplacePlaceholders("items", itemsNumber.ToString())
            .ReplacePlaceholders("rarity", RarityMethods.GetName(minimumRarity));
    }

    /// <summary>
    /// The director's opening; a fake put up for sale makes the director suspicious.
    /// </summary>
    public static string GetAuctionDirectorStartingSpeech(AuctionType auctionType, long nextBid, bool isFake)
    {
        string key = isFake ? "auctionDirectorStartFake" : EnumKey("auctionDirectorStart", auctionType);
        return Text(key).ReplacePlaceholders("price", Currency(nextBid));
    }

    public static string GetAuctionDirectorStartingPriceSpeech(long nextBid)
    {
        return Text("auctionDirectorStartingPrice").ReplacePlaceholders("price", Currency(nextBid));
    }

    public static string GetAuctionDirectorNewOfferSpeech(string bidder, long bid, long nextBid)
    {
        return Text("auctionDirectorNewOffer")
            .ReplacePlaceholders("bidder", bidder)
            .ReplacePlaceholders("price", Currency(bid))
            .ReplacePlaceholders("nextPrice", Currency(nextBid));
    }

    public static string AuctionEndedDescription(string winnerName, long pricePaid)
    {
        return Text("auctionEnded").ReplacePlaceholders("winner", winnerName).ReplacePlaceholders("price", Currency(pricePaid));
    }

    public static string GetAuctionSellFakeItemWindowDescription(int reputationChange)
    {
        return Text("auctionSellFakeItem").ReplacePlaceholders("reputation", ColoredValue(reputationChange));
    }

    // ------------------------------------ Bank ------------------------------------

    /// <summary>
    /// One line per asset; loans are shown as a cost. The items line notes when some items are
    /// not estimated yet, since their value is then only partial.
    /// </summary>
    public static string BankAssetsDescription(long cash, long itemsEstimatedValue, bool areAllItemsEstimated, int shopRentCost, long myHomeValue, long investmentsValue, long loansRemainingAmount)
    {
        return GetLabelAndValue(Cash(), Currency(cash)) + "\n"
            + GetLabelAndValue(Text("bankItemsValue"), Currency(itemsEstimatedValue) + (areAllItemsEstimated ? "" : " " + Text("bankItemsNotAllEstimated"))) + "\n"
            + GetLabelAndValue(Text("bankShopValue"), Currency(shopRentCost)) + "\n"
            + GetLabelAndValue(Capitalize(Text("myhome")), Currency(myHomeValue)) + "\n"
            + GetLabelAndValue(Capitalize(Text("investments")), Currency(investmentsValue)) + "\n"
            + GetLabelAndValue(Capitalize(Text("loans")), Currency(loansRemainingAmount), negative: true);
    }

    /// <summary>
    /// The weekly costs, due at the end of the week, and the loan installments due in daysLeft
    /// days.
    /// </summary>
    public static string BankFutureExpensesDescription(int day, int shopWeeklyCost, int employeesWeeklyCost, int daysLeft, long loanInstallments)
    {
        string endOfWeek = " (" + InDays(Utils.GetDaysToEndOfWeek(day)) + ")";
        return GetLabelAndValue(Text("bankShopWeeklyCost"), Currency(shopWeeklyCost) + endOfWeek) + "\n"
            + GetLabelAndValue(Text("bankEmployeesWeeklyCost"), Currency(employeesWeeklyCost) + endOfWeek) + "\n"
            + GetLabelAndValue(Text("bankLoanInstallments"), Currency(loanInstallments) + (daysLeft == int.MaxValue ? "" : " (" + InDays(daysLeft) + ")"));
    }

    private static string InDays(int days)
    {
        return Text(days == 1 ? "inDaysOne" : "inDays").ReplacePlaceholders("days", days.ToString());
    }

    /// <summary>
    /// The total to repay and the weekly installment of a (preview) loan.
    /// </summary>
    public static string LoanSummary(Loan loan)
    {
        return Text("loanSummary")
            .ReplacePlaceholders("total", Currency(loan.TotalAmount))
            .ReplacePlaceholders("installment", Currency(loan.WeeklyInstallment))
            .ReplacePlaceholders("weeks", ((loan.TermEndDay - loan.StartDay) / 7).ToString());
    }

    public static string LoanRepayConfirmationMessage(long remainingAmount)
    {
        return Text("loanRepayConfirmation").ReplacePlaceholders("price", Currency(remainingAmount));
    }

    public static string LoansPaid(long installment)
    {
        return Text("loansPaid").ReplacePlaceholders("price", Currency(installment));
    }

    // ------------------------------------ Employees ------------------------------------

    public static string CompletedTaskTitle(InventoryItemTaskType taskType)
    {
        return Text(EnumKey("completedTaskTitle", taskType));
    }

    /// <summary>
    /// Pawn tasks have no employee; the cost is what the task brought or cost.
    /// </summary>
    public static string CompletedTaskDescription(InventoryItemTask task, Employee employee, InventoryItem inventoryItem)
    {
        return Text(EnumKey("completedTaskDescription", task.Type))
            .ReplacePlaceholders("emp", employee != null ? employee.Generality.GetFullName() : "")
            .ReplacePlaceholders("item", inventoryItem != null ? inventoryItem.Item.BaseItem.Name : "")
            .ReplacePlaceholders("price", Currency(task.Cost));
    }

    public static string RequestedTaskDescription(Employee employee, InventoryItemTask task)
    {
        return Text(EnumKey("requestedTaskDescription", task.Type))
            .ReplacePlaceholders("emp", employee.Generality.GetFullName())
            .ReplacePlaceholders("days", DaysLeft(task.Life, false))
            .ReplacePlaceholders("price", Currency(task.Cost));
    }

    /// <summary>
    /// The charges an action needs, with the charges the shop has in brackets; red when short.
    /// </summary>
    public static string ConsumeChargesLabel(EmployeeType employeeType, int requiredCharges, int currentCharges, bool detailed)
    {
        return GetLabelAndValue(EmployeeTypeMethods.GetName(employeeType), requiredCharges + CHARGE_SPRITE + " (" + currentCharges + ")", negative: currentCharges < requiredCharges, detailed: detailed);
    }

    public static string TreasureHunterCompletedTaskTitle() { return Text("treasureHunterTitle"); }

    public static string TreasureHunterMissionSuccessDescription(Employee treasureHunter, string itemName, long price)
    {
        return Text("treasureHunterSuccess")
            .ReplacePlaceholders("emp", treasureHunter.Generality.GetFullName())
            .ReplacePlaceholders("item", itemName)
            .ReplacePlaceholders("price", Currency(price));
    }

    public static string TreasureHunterMissionSuccessButInventoryFullDescription(Employee treasureHunter)
    {
        return Text("treasureHunterInventoryFull").ReplacePlaceholders("emp", treasureHunter.Generality.GetFullName());
    }

    public static string TreasureHunterMissionFailedDescription(Employee treasureHunter)
    {
        return Text("treasureHunterFailed").ReplacePlaceholders("emp", treasureHunter.Generality.GetFullName());
    }

    // ------------------------------------ Player, shop, home ------------------------------------

    public static string GetLevelUpText(FameLevel fameLevel)
    {
        return Text("levelUp").ReplacePlaceholders("fameLevel", FameLevelMethods.GetName(fameLevel));
    }

    public static string GetSkillIncrementConfirmationMessage(PlayerSkill playerSkill, int price)
    {
        return Text("skillIncrementConfirmation").ReplacePlaceholders("skill", PlayerSkillMethods.GetName(playerSkill)).ReplacePlaceholders("price", Currency(price));
    }

    public static string GetSkillIncrementPriceText(int price)
    {
        return Text("skillIncrementPrice").ReplacePlaceholders("price", Currency(price));
    }

    /// <summary>
    /// The reputation level's name with the points in brackets.
    /// </summary>
    public static string GetReputationWithPointsDescription(int reputationPoints)
    {
        return ReputationLevelMethods.GetName(ReputationLevelMethods.GetReputationLevelFromReputationPoints(reputationPoints)) + " (" + reputationPoints + ")";
    }

    public static string GetCharacterAttributesHelp() { return Text("characterAttributesHelp"); }
    public static string DifficultyInfoDescription() { return Text("difficultyInfoDescription"); }

    public static string GetGameDifficultyText(DifficultyLevel difficultyLevel, bool infiniteMode)
    {
        return DifficultyLevelMethods.GetName(difficultyLevel) + (infiniteMode ? " (" + Text("infiniteMode") + ")" : "");
    }

    public static string GetBuyNewShopConfirmationMessage(int rentCost)
    {
        return Text("buyNewShopConfirmation").ReplacePlaceholders("price", Currency(rentCost));
    }

    public static string GetUpgradeShopButtonText(bool isLastShop)
    {
        return Text(isLastShop ? "upgradeShopLast" : "upgradeShop");
    }

    public static string InventorySectionInfoButton() { return Text("inventorySectionInfo"); }

    /// <summary>
    /// Home assets sell back for sellPriceFraction of their price.
    /// </summary>
    public static string GetMyHomeAsstesInfoText(float sellPriceFraction)
    {
        return Text("myHomeAssetsInfo").ReplacePlaceholders("percentage", Utils.FloatToPercentageString(sellPriceFraction));
    }

    public static string GetMyHomeVisualizationOptionsWindowTitle() { return Text("myHomeVisualizationOptions"); }
    public static string TrophyHallHighestSalesDescription() { return Text("trophyHallHighestSalesDescription"); }
    public static string TrophyHallHighestPurchasesDescription() { return Text("trophyHallHighestPurchasesDescription"); }
    public static string TrophyHallPersonalCollectionDescription() { return Text("trophyHallPersonalCollectionDescription"); }

    /// <summary>
    /// The value is the goal reached: an amount for the cash endings, a day count otherwise.
    /// </summary>
    public static string GetEndGameDescription(EndGameType endGameType, long value)
    {
        return Text(EnumKey("endGameDescription", endGameType))
            .ReplacePlaceholders("price", Currency(value))
            .ReplacePlaceholders("number", LocalizationManager.Instance.GetLocalizedStringForNumber(value));
    }

    // ------------------------------------ Quests ------------------------------------

    public static string QuestTypeCollectorNeedItemDescription(ItemCategory itemCategory)
    {
        return Text("questTypeCollectorNeedItem").ReplacePlaceholders("category", ItemCategoryMethods.GetName(itemCategory));
    }

    public static string QuestTypeGrandmaNeedGiftDescription(ItemCategory itemCategory)
    {
        return Text("questTypeGrandmaNeedGift").ReplacePlaceholders("category", ItemCategoryMethods.GetName(itemCategory));
    }

    public static string QuestTypeUncleNeedGiftDescription(ItemCategory itemCategory)
    {
        return Text("questTypeUncleNeedGift").ReplacePlaceholders("category", ItemCategoryMethods.GetName(itemCategory));
    }

    public static string QuestTypeRapperReachBillionsDescription(long cash)
    {
        return Text("questTypeRapperReachBillions").ReplacePlaceholders("price", Currency(cash));
    }
}
