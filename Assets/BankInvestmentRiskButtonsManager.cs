/*
 * Tracks the chosen investment risk by listening to the static event that every risk button
 * raises. It plays a sound on each press and resets to StartingRiskLevel whenever it is enabled.
 * The investments panel reads InvestmentRiskLevel when it creates an investment.
 */
using UnityEngine;
using UnityEngine.UI;

public class BankInvestmentRiskButtonsManager : MonoBehaviour
{
    private InvestmentRisk _investmentRiskLevel = StartingRiskLevel;


    public static InvestmentRisk StartingRiskLevel => InvestmentRisk.MID;
    public InvestmentRisk InvestmentRiskLevel => _investmentRiskLevel;


    private void Awake()
    {
        BankInvestmentRiskButton.RiskButtonPressed += OnRiskButtonPressed;
    }

    private void OnEnable()
    {
        // This reset matches the buttons, which redraw themselves at StartingRiskLevel in their
        // own OnEnable.
        _investmentRiskLevel = StartingRiskLevel;
    }

    private void OnDestroy()
    {
        BankInvestmentRiskButton.RiskButtonPressed -= OnRiskButtonPressed;
    }

    private void OnRiskButtonPressed(InvestmentRisk riskLevel)
    {
        SoundManager.Instance.PlayTabletButtonSound();
        _investmentRiskLevel = riskLevel;
    }
}
