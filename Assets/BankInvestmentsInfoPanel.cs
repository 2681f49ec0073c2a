/*
 * Runs the bank investments section. It derives the slider range from cash and global limits, lets
 * the arrow buttons step the proposed amount, confirms through a two-choice window, and lists
 * current investments with delete support. ActivateWindow, creating an investment and deleting one
 * all rerun UpdateInfoPanel: SetupStartingValues first, then the ongoing list, then
 * UpdateSliderUI. UpdateSliderUI picks the apply-button status from game phase, loans, investment
 * count and cash, and that status in turn gates the arrow buttons.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BankInvestmentsInfoPanel : MonoBehaviour, IBankSectionInfoPanel
{
    [SerializeField] private Button _infoButton;
    [SerializeField] private BankInvestmentRiskButtonsManager _riskButtonsManager;
    [SerializeField] private BankApplyButton _applyButton;
    [SerializeField] private Slider _offerSlider;
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private TextMeshProUGUI _investmentBackgroundTMP;
    [SerializeField] private TextMeshProUGUI _investmentForegroundTMP;

    [SerializeField] private BankInvestmentsScrollviewElement[] _scrollviewElements;
    [SerializeField] private BankOfferButton[] _bankOfferButtons;

    private long _minInvestmentValue;
    /// <summary>
    /// The proposed amount. It can sit up to one step past the slider bounds, and the slider clamps
    /// what it displays.
    /// </summary>
    private long _presentInvestmentValue;
    private long _maxInvestmentValue;
    /// <summary>
    /// A clamped copy saved before the confirmation window opens, so CreateInvestment uses the
    /// amount that was confirmed.
    /// </summary>
    private long _investmentValueWhenApplying;
    /// <summary>
    /// The arrow step. It comes from the increment for the starting midpoint and stays fixed until
    /// SetupStartingValues runs again.
    /// </summary>
    private long _sliderStep;


    private void Awake()
    {
        _infoButton.onClick.AddListener(OnInfoButtonPressed);
        _applyButton.ApplyButtonPressed += OnApplyButtonPressed;
        // The event is static, so this handler hears deletions from every scroll view element.
        BankInvestmentsScrollviewElement.DeletingInvestment += OnDeletingInvestment;
    }

    private void OnEnable()
    {
        // Arrow handlers are attached only while the panel is active and are removed in OnDisable.
        for (int i = 0; i < _bankOfferButtons.Length; i++)
        {
            _bankOfferButtons[i].ArrowButtonPressed += OnArrowButtonPressed;
        }
    }

    private void OnDisable() 
    {
        for (int i = 0; i < _bankOfferButtons.Length; i++)
        {
            _bankOfferButtons[i].ArrowButtonPressed -= OnArrowButtonPressed;
        }
    }
    
    private void OnDestroy()
    {
        _infoButton.onClick.RemoveAllListeners();
        _applyButton.ApplyButtonPressed -= OnApplyButtonPressed;
        BankInvestmentsScrollviewElement.DeletingInvestment -= OnDeletingInvestment;
    }
    
    private void OnArrowButtonPressed(bool isRightButton)
    {
        // Example: with min 1000, max 5000 and step 100, pressing right at 4950 gives 5050. That
        // is below 5100, so it is accepted even though it is above the maximum.
        long newValue = isRightButton ? _presentInvestmentValue + _sliderStep : _presentInvestmentValue - _sliderStep;
        // Bounds are exclusive and widened by one step on each side, so a value can overshoot min
        // or max by less than one step. OnApplyButtonPressed clamps it back.
        _presentInvestmentValue = newValue > _offerSlider.minValue - _sliderStep && newValue < _offerSlider.maxValue + _sliderStep ? newValue : _presentInvestmentValue;
        UpdateSliderUI();
    }

    private void OnApplyButtonPressed()
    {
        _investmentValueWhenApplying = _presentInvestmentValue;
        // The clamp keeps the confirmed amount within the range that SetupStartingValues computed.
        if (_investmentValueWhenApplying > _maxInvestmentValue) _investmentValueWhenApplying = _maxInvestmentValue;
        if (_investmentValueWhenApplying < _minInvestmentValue) _investmentValueWhenApplying = _minInvestmentValue;

        // The confirm action is passed as the name of a method on this object. nameof keeps that
        // string in step with CreateInvestment if the method is renamed.
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this
            , TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning())
            , TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("investmentConfirmationText"), "investmentValue", LocalizationManager.Instance.GetLocalizedStringForCurrency(_investmentValueWhenApplying))
            , nameof(CreateInvestment));
    }

    private void OnDeletingInvestment(Investment investment)
    {
        if (investment == null)
        {
            throw new System.Exception($"{investment} is null");
        }

        // Aborting changes cash and the investment count, so the whole panel is rebuilt
        // afterwards.
        GameManager.Instance.Game.AbortInvestment(investment);
        UpdateInfoPanel();
    }

    private void UpdateInfoPanel()
    {
        SetupStartingValues();
        UpdateOngoingInvestmentWindow();
        UpdateSliderUI();
    }

    // Info Window Methods    
    private void OnInfoButtonPressed()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey(("investments")), LocalizationManager.Instance.GetTextByKey("bankInvestmentsSectionInfoText"));
    }
    
    // Math Methods
    private void SetupStartingValues()
    {
        _minInvestmentValue = GlobalConstants.INVESTMENT_MINIMUM_VALUE;
        // If cash is below the minimum, max equals min. If cash is above the global maximum, max
        // is capped there. Otherwise max is cash. Example: with a minimum of 1000 and cash of 300,
        // min and max are both 1000, and UpdateSliderUI then disables apply.
        _maxInvestmentValue = GameManager.Instance.Game.Cash < _minInvestmentValue
            ? _minInvestmentValue
            : GameManager.Instance.Game.Cash > GlobalConstants.INVESTMENT_MAXIMUM_VALUE
                ? GlobalConstants.INVESTMENT_MAXIMUM_VALUE
                : GameManager.Instance.Game.Cash;
        // The starting value is the midpoint of the range, rounded up by Utils.
        _presentInvestmentValue = Utils.GetPriceRoundedByIncrement((_maxInvestmentValue + _minInvestmentValue)/2, true);
        // The step size depends on the size of the midpoint, so larger ranges step in larger
        // increments.
        _sliderStep = Utils.GetIncrementToIncreasePrice(_presentInvestmentValue);
        // The minimum is raised to at least one step, and this uses the step computed just above.
        _minInvestmentValue = _minInvestmentValue >= _sliderStep ? _minInvestmentValue : _sliderStep;
        // The slider bounds are set only after min has been adjusted, because UpdateSliderUI
        // compares against them.
        _offerSlider.minValue = _minInvestmentValue;
        _offerSlider.maxValue = _maxInvestmentValue;
    }
    
    // Related with apply button
    private void CreateInvestment()
    {
        SoundManager.Instance.PlayFuckYeahSound();
        GameManager.Instance.Game.AddInvestment(_investmentValueWhenApplying, _riskButtonsManager.InvestmentRiskLevel);
        UpdateInfoPanel();
    }

    // Ongoing Investment Window Methods
    private void UpdateOngoingInvestmentWindow()
    {
        for (int i = 0; i < _scrollviewElements.Length; i++)
        {
            // Elements beyond the investment count get null and hide themselves. Investments
            // beyond the element count are not shown.
            bool doesInvestmentExist = i < GameManager.Instance.Game.Investments.Count;
            _scrollviewElements[i].SetupElement(doesInvestmentExist ? GameManager.Instance.Game.Investments[i] : null);
        }

        // Scrolls the list back to the top.
        _scrollRect.verticalNormalizedPosition = 1;
    }
    
    // Control Investments Window & Apply Button Methods

    private void UpdateSliderUI()
    {
        // The slider clamps this assignment to its min/max, so an overshooting value is displayed
        // at the bound.
        _offerSlider.value = _presentInvestmentValue;

        ApplyButtonStatus applyButtonStatus = ApplyButtonStatus.NONE;
        // The order sets priority: wrong phase, then loans, then the investment cap, then cash.
        // Example: at StartDay with a loan and low cash, ONGOINGLOANS is shown.
        if (GameManager.Instance.Game.GamePhase != GamePhase.StartDay) applyButtonStatus = ApplyButtonStatus.AVAILABLEATMORNING;
        else if (GameManager.Instance.Game.Loans.Count > 0) applyButtonStatus = ApplyButtonStatus.ONGOINGLOANS;
        else if (GameManager.Instance.Game.Investments.Count >= GlobalConstants.INVESTMENTS_MAX_QUANTITY) applyButtonStatus = ApplyButtonStatus.MAXREACHED;
        else if (GameManager.Instance.Game.Cash < _offerSlider.minValue) applyButtonStatus = ApplyButtonStatus.INSUFFICIENTCASH;
        else applyButtonStatus = ApplyButtonStatus.APPLY;

        string currencyStringValue = LocalizationManager.Instance.GetLocalizedStringForCurrency((long)_offerSlider.value);
        // An amount is shown only for APPLY or INSUFFICIENTCASH. Every other status shows a dash.
        _investmentBackgroundTMP.text = applyButtonStatus == ApplyButtonStatus.APPLY || applyButtonStatus == ApplyButtonStatus.INSUFFICIENTCASH ? currencyStringValue : "-";
        _investmentForegroundTMP.text = _investmentBackgroundTMP.text;

        // In any state other than APPLY the slider is set to 0, which it clamps to its minimum
        // when that minimum is above zero.
        _offerSlider.value = applyButtonStatus == ApplyButtonStatus.APPLY ? _offerSlider.value : 0f;

        bool isArrowButtonRightInteractable = _offerSlider.value < _offerSlider.maxValue;
        bool isArrowButtonLeftInteractable = _offerSlider.value > _offerSlider.minValue;
        // ChangeButtonText comes first in the && chain, so it always runs and updates the label.
        // Apply is interactable only if the range is wider than one step, cash covers the minimum
        // and there are no loans.
        bool isApplyButtonInteractable = _applyButton.ChangeButtonText(applyButtonStatus) && _offerSlider.maxValue != _offerSlider.minValue && ((_offerSlider.maxValue - _offerSlider.minValue) > _sliderStep) && GameManager.Instance.Game.Cash >= _minInvestmentValue && GameManager.Instance.Game.Loans.Count == 0;

        for (int i = 0; i < _bankOfferButtons.Length; i++)
        {
            // The first argument selects the arrow, with true meaning right. Each arrow is enabled
            // only if apply is usable and the value is not already at that arrow's bound.
            _bankOfferButtons[i].SetButtonInteractivity(true, isArrowButtonRightInteractable && isApplyButtonInteractable);
            _bankOfferButtons[i].SetButtonInteractivity(false, isArrowButtonLeftInteractable && isApplyButtonInteractable);
        }
    }

    public void ActivateWindow(bool isActive)
    {
        // The panel is refreshed even when it is being hidden. When it is shown, OnEnable runs
        // after this refresh.
        UpdateInfoPanel();
        gameObject.SetActive(isActive);
    }
}
