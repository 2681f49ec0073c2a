/*
 * Shows one row of the ongoing investments list: its value, risk name and days left, and the row
 * hides itself when given null. The trash button asks for confirmation, and once confirmed it
 * raises the static DeletingInvestment event with the stored investment. The investments panel
 * handles that event by aborting the investment and refreshing.
 */
using System;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BankInvestmentsScrollviewElement : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _elementTMP;

    private Button _trashButton;
    private Investment _investment;


    public static event Action<Investment> DeletingInvestment;

    
    private void Awake()
    {
        // Passing true also searches inactive children. It takes the first Button on this object
        // or its children.
        _trashButton = GetComponentInChildren<Button>(true);
        _trashButton.onClick.AddListener(OnTrashButtonPressed);  
    }
    
    private void OnDestroy()
    {
        _trashButton.onClick.RemoveAllListeners();
    }

    private void OnTrashButtonPressed()
    {
        // DeleteInvestment is passed by name and runs only if the user confirms.
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this
            , TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning())
            , LocalizationManager.Instance.GetTextByKey("cancelInvestmentConfirmationText")
            , nameof(DeleteInvestment));
        
    }

    private void DeleteInvestment()
    {
        DeletingInvestment?.Invoke(_investment);
    }
    
    public void SetupElement(Investment investment)
    {
        // The text is cleared first so that a hidden row keeps no stale text.
        _elementTMP.text = string.Empty;
        _investment = investment;
        if (investment != null)
        {
            string value = LocalizationManager.Instance.GetLocalizedStringForCurrency(investment.Value);
            string risk = InvestmentRiskMethods.GetName(investment.Risk);
            // Days left are counted from the current game day.
            string daysLeft = TextService.DaysLeft(investment.GetDaysToTermEnd(GameManager.Instance.Game.Day));
            _elementTMP.text = $"{value} ({risk}, {daysLeft})";
            
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
