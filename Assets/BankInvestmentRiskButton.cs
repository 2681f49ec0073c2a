/*
 * Acts as one button in a group that picks an investment risk level. A static event carries the
 * pressed level to every instance, and each instance recolors itself as selected or unselected. On
 * enable, each button resets its look to the manager's starting level, which matches the reset the
 * manager does to its own state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BankInvestmentRiskButton : MonoBehaviour
{
    [SerializeField] private InvestmentRisk _investmentRiskLevel;
    [SerializeField] private Image _background;
    [SerializeField] private TextMeshProUGUI _buttonLabel;
    
    [SerializeField] private Color32 _selectedBackgroundColor = Color.white;
    [SerializeField] private Color32 _unselectedBackgroundColor = Color.white;

    private Button _button;
    


    public static event Action<InvestmentRisk> RiskButtonPressed;


    private void Awake()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(OnButtonPressed);
        // Every instance subscribes to the shared static event, including for its own presses, so
        // one press updates the whole group.
        RiskButtonPressed += OnAnyRiskButtonPressed;
    }

    private void OnEnable()
    {
        // This only updates visuals. It does not raise the event, so the manager's sound and state
        // are untouched.
        OnAnyRiskButtonPressed(BankInvestmentRiskButtonsManager.StartingRiskLevel);
    }

    private void OnDestroy()
    {
        _button.onClick.RemoveAllListeners();
        RiskButtonPressed -= OnAnyRiskButtonPressed;
    }

    private void OnButtonPressed()
    {
        RiskButtonPressed?.Invoke(_investmentRiskLevel);
    }

    private void OnAnyRiskButtonPressed (InvestmentRisk risk)
    {
        bool buttonSelected = risk == _investmentRiskLevel;

        _background.color = buttonSelected ? _selectedBackgroundColor : _unselectedBackgroundColor; 
        // The label takes the opposite color to the background, so the two colors swap when the
        // button is selected.
        _buttonLabel.color = buttonSelected ? _unselectedBackgroundColor : _selectedBackgroundColor;
    }
}
