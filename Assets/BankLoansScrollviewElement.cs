/*
 * Shows one row of the ongoing-loans list: SetupElement displays a loan's remaining amount and
 * days to term, or hides the row when given null. RepayButton opens a confirmation whose confirm
 * action is ExecuteFullRepay, which pays off the whole loan and has the parent BankLoansInfoPanel
 * refresh, which sets up every row again.
 */
using Localization;
using TMPro;
using UnityEngine;

public class BankLoansScrollviewElement : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI elementTMP;
    [SerializeField] private ItemButton      button;
    /// <summary>
    /// Kept so the repay actions know which loan this row shows; it is null for hidden rows.
    /// </summary>
    private                  Loan            currentloan;

    public void SetupElement(Loan loan)
    {
        currentloan = loan;
        elementTMP.text = string.Empty;
        if (loan != null)
        {
            string leftOverAmount = LocalizationManager.Instance.GetLocalizedStringForCurrency(loan.GetRemainingAmount(GameManager.Instance.Game.Day));
            string daysToTermText = TextService.DaysLeft(loan.GetDaysToTermEnd(GameManager.Instance.Game.Day));
            elementTMP.text = leftOverAmount + " (" + daysToTermText + ")";
            gameObject.SetActive(true);

            // Repaying is allowed only during StartDay and only when cash covers the full
            // remaining amount for the current day.
            button.SetEnabled(GameManager.Instance.Game.Cash >= loan.GetRemainingAmount(GameManager.Instance.Game.Day) &&
                                  GameManager.Instance.Game.GamePhase                == GamePhase.StartDay);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void RepayButton()
    {
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this, 
                                                              TextService.ColoredText(TextService.RED_TEXT_COLOR, LocalizationManager.Instance.GetTextByKey("warning")),
                                                              TextService.LoanRepayConfirmationMessage(currentloan.GetRemainingAmount(GameManager.Instance.Game.Day)),
                                                              nameof(ExecuteFullRepay));
    }

    private void ExecuteFullRepay()
    {
        GameManager.Instance.Game.PayOffLoan(currentloan);
        // Requires this row to sit under a BankLoansInfoPanel in the hierarchy.
        GetComponentInParent<BankLoansInfoPanel>().UpdateInfoPanel();
    }
}
