/*
 * Fills the bank overview's four text fields from the current game state each time the panel is
 * shown. ActivateWindow first toggles the object. When showing, it writes a labelled asset total
 * with a per-category breakdown, then a labelled future-expense total with weekly costs and the
 * nearest loan installment. Every value is read from the GameManager, LocalizationManager and
 * DatabaseManager singletons, which must be ready before activation. The panel keeps no state of
 * its own between activations.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Read-only bank overview of assets and upcoming costs. It is rebuilt from game state on every
/// activation.
/// </summary>
public class BankOverviewInfoPanel : MonoBehaviour, IBankSectionInfoPanel
{
    /// <summary>
    /// Title fields receive a localized label joined with a currency total, and description fields
    /// receive the breakdown text built by TextService.
    /// </summary>
    [SerializeField] private TextMeshProUGUI _assetsTitleTMP;
    [SerializeField] private TextMeshProUGUI _assetsDescriptionTMP;
    [SerializeField] private TextMeshProUGUI _futureExpensesTitleTMP;
    [SerializeField] private TextMeshProUGUI _futureExpensesDescriptionTMP;

    public void ActivateWindow(bool isActive)
    {
        // The object is toggled before the early return, so hiding takes effect even though no
        // text is written.
        gameObject.SetActive(isActive);

        if (!isActive)
        {
            // Nothing is refreshed while hidden.
            return;
        }
        
        // Asset infoboxes
        _assetsTitleTMP.text = TextService.GetLabelAndValue(LocalizationManager.Instance.GetTextByKey("assets"), LocalizationManager.Instance.GetLocalizedStringForCurrency(GameManager.Instance.Game.GetAllAssetsTotalValue()));
        // The estimated item total is passed together with the AreAllItemsEstimated flag, and the
        // home value is computed through the database service at this moment.
        _assetsDescriptionTMP.text = TextService.BankAssetsDescription(GameManager.Instance.Game.Cash,
                                                                       GameManager.Instance.Game.Shop.GetItemsEstimatedTotalValue(),
                                                                       GameManager.Instance.Game.Shop.AreAllItemsEstimated,
                                                                       GameManager.Instance.Game.Shop.BaseShop.RentCost,
                                                                       GameManager.Instance.Game.MyHome.GetTotalAssetValue(DatabaseManager.Instance.DataService),
                                                                       GameManager.Instance.Game.GetInvestmentsTotalValue(),
                                                                       GameManager.Instance.Game.GetLoansTotalRemainingAmount());
        
        // Future expenses infoboxes
        _futureExpensesTitleTMP.text = TextService.GetLabelAndValue(LocalizationManager.Instance.GetTextByKey("futureExpenses"), 
                                                                    LocalizationManager.Instance.GetLocalizedStringForCurrency(GameManager.Instance.Game.GetFutureExpensesTotalCost()));
        // The same day count selects both the installment date shown and the total due on that
        // day.
        int daysleft = GameManager.Instance.Game.GetDaysLeftToNearestLoanInstallment();
        // The shop's weekly cost and the employee weekly cost are passed separately from the total
        // shown in the title, together with the current day.
        _futureExpensesDescriptionTMP.text = TextService.BankFutureExpensesDescription(GameManager.Instance.Game.Day,
                                                                                       GameManager.Instance.Game.Shop.BaseShop.WeeklyCost,
                                                                                       GameManager.Instance.Game.Shop.GetEmployeeWeeklyCost(),
                                                                                       daysleft,
                                                                                       GameManager.Instance.Game.GetLoanInstallmentTotalValueAtDaysLeft(daysleft));
    }
}
