/*
 * Wraps a UI button that re-raises its clicks as ApplyButtonPressed and sets its localized label
 * and interactability from an ApplyButtonStatus. The investments panel works out a status, passes
 * it to ChangeButtonText, and uses the returned flag as one of the conditions for enabling its
 * other controls.
 */
using System;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BankApplyButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _buttonLabel;
    [SerializeField] private Button _button;
    
    public event Action ApplyButtonPressed;

    
    private void Awake()
    {
        // The lambda reads the event when the click happens, so handlers subscribed after Awake
        // still receive clicks.
        _button.onClick.AddListener(() => { ApplyButtonPressed?.Invoke();});
    }

    private void OnDestroy()
    {
        // Removes every runtime listener on the button, not only the one added in Awake.
        _button.onClick.RemoveAllListeners();
    }
    
    /// <summary>
    /// Returns the interactable flag it has just set, which is true only for APPLY. Any status
    /// without a case, including NONE, throws.
    /// </summary>
    public bool ChangeButtonText(ApplyButtonStatus status)
    {
        switch (status)
        {

            case ApplyButtonStatus.APPLY:
                _buttonLabel.text = LocalizationManager.Instance.GetTextByKey("apply");
                _button.interactable = true;
                break;

            case ApplyButtonStatus.AVAILABLEATMORNING:
                _buttonLabel.text = LocalizationManager.Instance.GetTextByKey("availableAtMorning");
                _button.interactable = false;
                break;

            case ApplyButtonStatus.ONGOINGINVESTMENTS:
                _buttonLabel.text = LocalizationManager.Instance.GetTextByKey("ongoingInvestments");
                _button.interactable = false;
                break;

            case ApplyButtonStatus.ONGOINGLOANS:
                _buttonLabel.text = LocalizationManager.Instance.GetTextByKey("ongoingLoans");
                _button.interactable = false;
                break;

            case ApplyButtonStatus.MAXREACHED:
                _buttonLabel.text = LocalizationManager.Instance.GetTextByKey("maxReached");
                _button.interactable = false;
                break;

            case ApplyButtonStatus.INSUFFICIENTCASH:
                // The localized "insufficient" text has a "something" placeholder, which is filled
                // with the localized "cash" word, and the result is capitalized before it is
                // shown.
                string insufficientCashText = TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("insufficient"), "something", LocalizationManager.Instance.GetTextByKey("cash"));
                _buttonLabel.text = TextService.Capitalize(insufficientCashText);
                _button.interactable = false;
                break;

            default:
                throw new Exception("Loans/Investments Apply Button state is unknown");
        }
        return _button.interactable;
    }
}
