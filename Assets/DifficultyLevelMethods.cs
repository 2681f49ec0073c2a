using UnityEngine;
using Localization;

/// <summary>
/// Difficulty settings: starting resources and the negotiation modifiers and probabilities for each
/// level.
/// </summary>
public static class DifficultyLevelMethods
{
    // The lower, the harder.
    private const float CUSTOMER_PURCHASE_PRICE_MODIFIER_TO_INCREASE_PLAYER_GAIN = 0.1f;

    // The greater, the easier.
    private const float CUSTOMER_STARTS_WITH_OFFER_WHEN_NO_ESTIMATE_MODIFIER = 0.2f;

    // The lower, the easier.
    private const float NO_DEAL_FUCK_OFF_BASE_PROBABILITY = 0.1f;

    // The greater, the easier.
    private const float CUSTOMER_BASE_DISCOUNT_PERCENTAGE = 0.1f;

    // The lower, the easier.
    private const float IMPATIENT_CUSTOMER_BASE_PROBABILITY = 0.05f;

    public static string GetEnumName()
    {
        return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("difficulty"));
    }

    public static string GetEnumHelpText()
    {
        return TextService.DifficultyInfoDescription();
    }

    public static string GetName(this DifficultyLevel difficultyLevel)
    {
        return LocalizationManager.Instance.GetTextByKey("difficultyLevel" + TextService.Capitalize(difficultyLevel.ToString().ToLower()));
    }

    /* Return the amount of money that the player will start with.
     */
    public static int GetStartingMoney(this DifficultyLevel difficultyLevel)
    {
        switch(difficultyLevel) {
            case DifficultyLevel.EASY:
                return 15000;
            case DifficultyLevel.NORMAL:
                return 10000;
            case DifficultyLevel.HARD:
                return 5000;
        }
        Debug.LogError("GetStartingMoney for an unknonwn DifficultyLevel " + difficultyLevel.ToString());
        return 0;
    }

    /* Return the amount of items that the player will start with.
     */
    public static int GetStartingNumberOfItems(this DifficultyLevel difficultyLevel)
    {
        switch(difficultyLevel) {
            case DifficultyLevel.EASY:
                return 7;
            case DifficultyLevel.NORMAL:
                return 5;
            case DifficultyLevel.HARD:
                return 3;
        }
        Debug.LogError("GetStartingNumberOfItems for an unknonwn DifficultyLevel " + difficultyLevel.ToString());
        return 0;
    }

    /* Return the number of uncommon items that the player will start with.
     */
    public static int GetStartingUncommonItems(this DifficultyLevel difficultyLevel)
    {
        switch(difficultyLevel) {
            case DifficultyLevel.EASY:
                return 5;
            case DifficultyLevel.NORMAL:
                return 3;
            case DifficultyLevel.HARD:
                return 1;
        }
        Debug.LogError("GetStartingUncommonItems for an unknonwn DifficultyLevel " + difficultyLevel.ToString());
        return 0;
    }

    /* Return the modifier of the price modifier of a Customer with NPC.GREED skill.
     * Higher means easier, because the customer will sell the item at a lower price, and you will gain more.
     */
    public static float GetPriceModifier(this DifficultyLevel difficulty)
    {
        switch(difficulty) {
            case DifficultyLevel.EASY:
                return 0.2f;
            case DifficultyLevel.NORMAL:
                return 0.1f;
            case DifficultyLevel.HARD:
                return 0f;
        }
        Debug.LogError("GetPriceModifier for an unknonwn DifficultyLevel " + difficulty.ToString());
        return 0;
    }

    /* Return the modifier probability that a Customer withou CHARISMA will start with an offer.
     * Higher means easier, because the customer will start with an offer and you will gain something.
     */
    public static float GetCustomerStartsWithOfferWhenNoEstimateModifier(this DifficultyLevel difficulty)
    {
        switch(difficulty) {
            case DifficultyLevel.EASY:
                return 0.4f;
            case DifficultyLevel.NORMAL:
                return 0.2f;
            case DifficultyLevel.HARD:
                return 0f;
        }
        Debug.LogError("GetCustomerStartsWithOfferWhenNoEstimateModifier for an unknonwn DifficultyLevel " + difficulty.ToString());
        return 0f;
    }

    /* Return the probability that a COMPETENCE Customer will say that he is not interested.
     * Lower means easier, because it is less likely that you will lose the deal.
     */
    public static float GetNoDealFuckOffProbability(this DifficultyLevel difficulty)
    {
        switch(difficulty) {
            case DifficultyLevel.EASY:
                return 0f;
            case DifficultyLevel.NORMAL:
                return 0.1f;
            case DifficultyLevel.HARD:
                return 0.2f;
        }
        Debug.LogError("GetNoDealFuckOffProbability for an unknonwn DifficultyLevel " + difficulty.ToString());
        return 0f;
    }

    /* Return the probability that a GREED Customer will remove some percentage from his offers.
     * Higher means easier, because the customer will likely offer more.
     */
    public static float GetBaseDiscountPercentage(this DifficultyLevel difficulty)
    {
        switch(difficulty) {
            case DifficultyLevel.EASY:
                return 0.3f;
            case DifficultyLevel.NORMAL:
                return 0.2f;
            case DifficultyLevel.HARD:
                return 0.1f;
        }
        Debug.LogError("GetBaseDiscountPercentage for an unknonwn DifficultyLevel " + difficulty.ToString());
        return 0f;
    }

    /* Return the probability that a GREED Customer will be impatient.
     * Lower means easier, because the customer will likely not peek at your Time.
     */
    public static float GetBaseImpatientProbability(this DifficultyLevel difficulty)
    {
        switch(difficulty) {
            case DifficultyLevel.EASY:
                return 0.05f;
            case DifficultyLevel.NORMAL:
                return 0.15f;
            case DifficultyLevel.HARD:
                return 0.25f;
        }
        Debug.LogError("GetBaseImpatientProbability for an unknonwn DifficultyLevel " + difficulty.ToString());
        return 0f;
    }
}
