/*
 * Runs the bank's loan section, where a slider and two repeating arrow buttons choose a loan
 * amount, an apply button asks for confirmation, and a list shows the loans already running.
 * UpdateInfoPanel is the central refresh. It first has SetupStartingValues recompute the bounds
 * from the game's maximum loan, then redraws the ongoing-loans list and the slider UI. Arrow
 * presses move the amount by one step and redraw only the slider. Applying clamps the amount,
 * keeps it in _loanValueWhenApplying and opens a two-choice window whose confirm action is
 * CreateLoan, which adds the loan and refreshes everything.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class BankLoansInfoPanel : MonoBehaviour, IBankSectionInfoPanel
{
    [SerializeField] private Button _infoButton;
    [SerializeField] private BankApplyButton _applyButton;
    [SerializeField] private TextMeshProUGUI _loanInstallmentTMP;
    [SerializeField] private Slider _offerSlider;
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private TextMeshProUGUI _offerBackgroundTMP;
    [SerializeField] private TextMeshProUGUI _offerForegroundTMP;
    [SerializeField] private BankLoansScrollviewElement[] _scrollviewElements;
    [SerializeField] private BankOfferButton[] _bankOfferButtons;
    /// <summary>
    /// The min and max fields are the bounds set by SetupStartingValues, _presentLoanValue is the
    /// amount the slider shows, and _loanValueWhenApplying holds the clamped amount between opening
    /// the confirmation window and CreateLoan.
    /// </summary>
    private long                                       _minLoanValue;
    private long                                       _presentLoanValue;
    private long                                       _maxLoanValue;
    private long                                       _loanValueWhenApplying;
    /// <summary>
    /// The increment derived from the rounded midpoint amount; it is both the arrow step and a
    /// floor for the minimum loan.
    /// </summary>
    private long                                       _sliderStep;

    private void Awake()
    {
        _infoButton.onClick.AddListener(OnInfoButtonPressed);
        _applyButton.ApplyButtonPressed += OnApplyButtonPressed;
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable pairs the two, so re-enabling the panel
    /// never adds a second handler per arrow and a hidden panel ignores arrow ticks.
    /// </summary>
    private void OnEnable()
    {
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
    }

    #region Event Handlers

    /// <summary>
    /// Called by BankOfferButton on each tick while an arrow is held; isRightButton raises the
    /// amount by one step, otherwise lowers it.
    /// </summary>
    private void OnArrowButtonPressed(bool isRightButton)
    {
        long modifiedLoanValue = (isRightButton)
                              ? _presentLoanValue + _sliderStep
                              : _presentLoanValue - _sliderStep;

        // A new value is kept only if it is strictly inside (slider min − step, slider max +
        // step), so it may pass either end by less than one step. For example, with max 100000 and
        // step 1000, a right press from 99500 gives 100500, which is kept; the next press gives
        // 101500, which is rejected.
        _presentLoanValue = modifiedLoanValue > _offerSlider.minValue - _sliderStep && modifiedLoanValue < _offerSlider.maxValue + _sliderStep
                         ? modifiedLoanValue
                         : _presentLoanValue;
        // Only the slider part is redrawn; the bounds are not recomputed here.
        UpdateSliderUI();
    }
    
    private void OnApplyButtonPressed()
    {
        // Arrow steps can leave _presentLoanValue up to one step outside the bounds, so it is
        // clamped into [min, max] before being shown and stored.
        _loanValueWhenApplying = _presentLoanValue;
        
        if (_loanValueWhenApplying > _maxLoanValue)
        {
            _loanValueWhenApplying = _maxLoanValue;
        }
        if (_loanValueWhenApplying < _minLoanValue)
        {
            _loanValueWhenApplying = _minLoanValue;
        }
        // This component is passed along with CreateLoan's name as the confirm action, and the
        // message shows the clamped amount.
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this, 
                                                              TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), 
                                                              TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("loanConfirmationText"),
                                                                                              "loanValue", LocalizationManager.Instance.GetLocalizedStringForCurrency(_loanValueWhenApplying)), 
                                                              nameof(CreateLoan));
    }

    private void OnInfoButtonPressed()
    {
        // The interestPercentage placeholder is filled with the fixed value 25.
        AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey("loans"), 
                                                    TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("bankLoansSectionInfoText"), 
                                                                                    "interestPercentage", 25f.ToString()));
    }

    #endregion

    #region BankLoans State Handling

    /// <summary>
    /// The order matters: the midpoint is rounded first, the step is derived from that rounded
    /// midpoint, and only then is the minimum raised to the step if the step is larger.
    /// </summary>
    private void SetupStartingValues()
    {
        // The minimum loan available is 5000 or the slider step, whichever is larger
        _minLoanValue = GlobalConstants.LOAN_MINIMUM_VALUE;
        _maxLoanValue = GameManager.Instance.Game.MaximumLoanAvailable;
        // Integer midpoint of the bounds, e.g. (100000 + 5000) / 2 = 52500, which is then passed
        // through Utils rounding; it is computed even when the maximum is below the minimum.
        _presentLoanValue = Utils.GetPriceRoundedByIncrement((_maxLoanValue + _minLoanValue) / 2L, true);
        _sliderStep    = Utils.GetIncrementToIncreasePrice(_presentLoanValue);
        _minLoanValue = _minLoanValue >= _sliderStep ? _minLoanValue : _sliderStep;

        // These bounds can be overridden by UpdateSliderUI, which sets the minimum to 0 when the
        // maximum is below the minimum.
        _offerSlider.minValue = _minLoanValue;
        _offerSlider.maxValue = _maxLoanValue;
    }
    
    /// <summary>
    /// Runs only as the confirm action from OnApplyButtonPressed and adds the stored clamped
    /// amount, not the live slider value; the full refresh then re-reads bounds and loans from the
    /// game.
    /// </summary>
    private void CreateLoan()
    {
        SoundManager.Instance.PlayFuckYeahSound();
        GameManager.Instance.Game.AddLoan(_loanValueWhenApplying);
        UpdateInfoPanel();
    }

    /// <summary>
    /// Called on activation, after a loan is created and after a row repays a loan, so every state
    /// change passes through here.
    /// </summary>
    public void UpdateInfoPanel()
    {
        // Update starting values in case number of employees changed, AddLoan, or to adjust currency...
        SetupStartingValues();

        UpdateOngoingLoansWindow();
        UpdateSliderUI();
    }

    /// <summary>
    /// Each fixed list slot gets the loan at the same index, or null, which hides that slot; loans
    /// beyond the number of slots are not shown.
    /// </summary>
    private void UpdateOngoingLoansWindow()
    {
        for (int i = 0; i < _scrollviewElements.Length; i++)
        {
            bool thereIsAValidLoan = i < GameManager.Instance.Game.Loans.Count;
            _scrollviewElements[i].SetupElement(thereIsAValidLoan ? GameManager.Instance.Game.Loans[i] : null);
        }

        // Sets the list's normalized vertical position to 1, its top.
        _scrollRect.verticalNormalizedPosition = 1f;
    }
    
    /// <summary>
    /// When the maximum is below the minimum, the slider minimum and value are forced to 0. The
    /// status is chosen by priority: any phase other than StartDay, then running investments, then
    /// no valid range or the loan cap reached, and only otherwise APPLY.
    /// </summary>
    private void UpdateSliderUI()
    {
        bool maxLoanValueIsLessThanMinLoanValue = _maxLoanValue < _minLoanValue;
         _offerSlider.minValue = maxLoanValueIsLessThanMinLoanValue ? 0L : _minLoanValue;
        _offerSlider.value     = maxLoanValueIsLessThanMinLoanValue ? 0L : _presentLoanValue;

        ApplyButtonStatus applyButtonStatus = ApplyButtonStatus.APPLY;
        if (GameManager.Instance.Game.GamePhase != GamePhase.StartDay)
        {
            applyButtonStatus = ApplyButtonStatus.AVAILABLEATMORNING;
        }
        else if (GameManager.Instance.Game.Investments.Count > 0)
        {
            applyButtonStatus = ApplyButtonStatus.ONGOINGINVESTMENTS;
        }
        else if (maxLoanValueIsLessThanMinLoanValue || GameManager.Instance.Game.Loans.Count >= GlobalConstants.LOANS_MAX_QUANTITY)
        {
            applyButtonStatus = ApplyButtonStatus.MAXREACHED;
        }

        // Formats the slider value after the possible zeroing above, so a zeroed slider shows 0 in
        // the currency text.
        string loanValueInCurrency = LocalizationManager.Instance.GetLocalizedStringForCurrency((long)_offerSlider.value);
        // Offer label
        _offerBackgroundTMP.text = (applyButtonStatus == ApplyButtonStatus.APPLY) ? loanValueInCurrency : "-";
        _offerForegroundTMP.text = _offerBackgroundTMP.text;
        // A preview Loan is built from the rounded slider value and the current day only to
        // produce the installment summary text.
        _loanInstallmentTMP.text = (applyButtonStatus == ApplyButtonStatus.APPLY) ? TextService.LoanSummary(new Loan(Utils.RoundToLong(_offerSlider.value), GameManager.Instance.Game.Day)) : string.Empty;

        // Slider
        _offerSlider.value = (applyButtonStatus == ApplyButtonStatus.APPLY) ? _offerSlider.value : _offerSlider.minValue;

        // Buttons Interactability
        bool rightArrowPotentiallyInteractable = _offerSlider.value < _offerSlider.maxValue;
        bool leftArrowPotentiallyInteractable = _offerSlider.value > _offerSlider.minValue;
        // The apply button's text update comes first in the && chain, so it always runs. Its
        // return value then gates the slider together with a range wider than one step and no
        // running investments.
        bool sliderCanBeUsed = _applyButton.ChangeButtonText(applyButtonStatus)     && 
                               _offerSlider.maxValue != _offerSlider.minValue       && 
                               _offerSlider.maxValue - _offerSlider.minValue > _sliderStep &&
                               GameManager.Instance.Game.Investments.Count == 0;
        // Every offer button receives both calls, and each applies only the one whose side matches
        // its own.
        for (int i = 0; i < _bankOfferButtons.Length; i++)
        {
            _bankOfferButtons[i].SetButtonInteractivity(true, rightArrowPotentiallyInteractable && sliderCanBeUsed);
            _bankOfferButtons[i].SetButtonInteractivity(false, leftArrowPotentiallyInteractable && sliderCanBeUsed);
        }
    }

    #endregion

    /// <summary>
    /// The panel is refreshed before being toggled, even when it is being hidden.
    /// </summary>
    public void ActivateWindow(bool isActive)
    {
        UpdateInfoPanel();

        gameObject.SetActive(isActive);
    }
}
