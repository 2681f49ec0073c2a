/*
 * Controls counter-offer entry during a trade. Arrow buttons or keys step the offer with
 * accelerating repeat, a text field allows typing an amount, and the deal and no-deal keys forward
 * to MainGameCanvas. Start launches six endless coroutines: the key watchers set the public
 * IncrementOfferButton and DecrementOfferButton flags, and the repeat coroutines step the offer
 * while those flags stay true. counterOffer is mirrored into inputField as raw digits and into
 * displayText as localized currency. The remaining methods toggle highlight panels.
 */
using System.Collections;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CounterOfferDisplay : MonoBehaviour
{
    private bool incrementOfferButton;
    private bool decrementOfferButton;

    [SerializeField]
    private MainGameCanvas mainGameCanvas;

    [SerializeField]
    private TMP_InputField inputField;
    [SerializeField]
    private TextMeshProUGUI displayText;

    [SerializeField]
    private Button arrowButtonUp;
    [SerializeField]
    private Button arrowButtonDown;
    
    [SerializeField]
    private Image displayHighlightPanel;

    [SerializeField]
    private Button nopeButton;
    [SerializeField]
    private Button dealButton;

    [SerializeField]
    private Image nopeButtonHighlightPanel;
    [SerializeField]
    private Image dealButtonHighlightPanel;

    /// <summary>
    /// A value of -1 means increments have no upper limit.
    /// </summary>
    private long maxOffer;
    
    private long counterOffer;

    /// <summary>
    /// The value saved when the field gains focus, restored if the field is left empty.
    /// </summary>
    private long startingDisplayedNumber;

    private CustomerType customerType;

    private void Start()
    {
        inputField.keyboardType = TouchScreenKeyboardType.NumberPad;
        this.StartCoroutine(IEIncrementButton());
        this.StartCoroutine(IEDecrementButton());
        this.StartCoroutine(IncrementOfferKeyWatcher());
        this.StartCoroutine(DecrementOfferKeyWatcher());
        this.StartCoroutine(DealKeyWatcher());
        this.StartCoroutine(NoDealKeyWatcher());
    }

    private void OnDestroy()
    {
        this.StopCoroutine(IEIncrementButton());
        this.StopCoroutine(IEDecrementButton());
        this.StopCoroutine(IncrementOfferKeyWatcher());
        this.StopCoroutine(DecrementOfferKeyWatcher());
        this.StopCoroutine(DealKeyWatcher());
        this.StopCoroutine(NoDealKeyWatcher());
    }

    /// <summary>
    /// maxOffer defaults to -1, which means no cap. startingDisplayedNumber is not changed here.
    /// </summary>
    public void Inizialize(CustomerType customerType, long initialPrice, long maxOffer = -1)
    {
        this.maxOffer = maxOffer;
        this.counterOffer = initialPrice;
        inputField.text = counterOffer.ToString(); 
        displayText.text = LocalizationManager.Instance.GetLocalizedStringForCurrency(counterOffer);
        this.customerType = customerType;
    }

    public void CleanCounterOfferDisplay()
    {
        inputField.text = "";
        displayText.text = "";
    }

    private IEnumerator IncrementOfferKeyWatcher()
    {
        while(true)
        {
            // The flag stays set while the key is held and the arrow remains usable, and is
            // cleared when either stops.
            yield return new WaitUntil(() => IsButtonUsable(arrowButtonUp) && ControlsService.GetIncrementOfferKeyPressed(true));
            IncrementOfferButton = true;

            yield return new WaitWhile(() => IsButtonUsable(arrowButtonUp) && ControlsService.GetIncrementOfferKeyPressed(false));
            IncrementOfferButton = false;
            // Waits one frame before watching for the next press.
            yield return null;
        }
    }

    private IEnumerator DecrementOfferKeyWatcher()
    {
        while(true)
        {
            yield return new WaitUntil(() => IsButtonUsable(arrowButtonDown) && ControlsService.GetDecrementOfferKeyPressed(true));
            DecrementOfferButton = true;
            yield return new WaitWhile(() => IsButtonUsable(arrowButtonDown) && ControlsService.GetDecrementOfferKeyPressed(false));
            DecrementOfferButton = false;
            yield return null;
        }
    }

    private IEnumerator DealKeyWatcher()
    {
        while(true) 
        {
            yield return new WaitUntil(() => IsButtonUsable(dealButton) && ControlsService.GetDealKeyPressed());
            // Clears the UI selection and commits any typed text through OnInputFieldDeselect, so
            // the deal uses the typed amount.
            EventSystem.current.SetSelectedGameObject(null);
            OnInputFieldDeselect();
            mainGameCanvas.DealButton(true);
            yield return null;
        }
    }

    private IEnumerator NoDealKeyWatcher()
    {
        while(true) 
        {
            yield return new WaitUntil(() => IsButtonUsable(nopeButton) && ControlsService.GetNoDealKeyPressed());
            mainGameCanvas.NoDealButton();
            yield return null;
        }
    }

    private IEnumerator IEIncrementButton()
    {
        while(true)
        {
            // The flag may come from the key watcher or from any other code that sets the public
            // property.
            yield return new WaitUntil(() => IsButtonUsable(arrowButtonUp) && IncrementOfferButton);
            // loopNumber drives the repeat delay, so it is reset on every new press.
            var loopNumber = 1;
            while(IncrementOfferButton)
            {
                var lastLoopTime = Time.time;
                if(maxOffer != -1)
                {
                    // The cap is checked before the step, so the last step starts below maxOffer
                    // and is not limited by it.
                    if(counterOffer >= maxOffer) break;
                }

                ExecuteOfferUpdate(true);
                loopNumber++;
                // The first wait uses loopNumber 2: loops up to 3 wait 0.3s, up to 6 wait 0.2s, up
                // to 12 wait 0.1s, then 0.05s. Releasing the key ends the wait early.
                yield return new WaitWhile(() => IncrementOfferButton && Time.time - lastLoopTime < GetSecondsToWait(loopNumber));
            }
        }
    }

    private IEnumerator IEDecrementButton()
    {
        while(true)
        {
            yield return new WaitUntil(() => IsButtonUsable(arrowButtonDown) && DecrementOfferButton);
            var loopNumber = 1;
            while(DecrementOfferButton)
            {
                var lastLoopTime = Time.time;
                // Stepping stops once the offer reaches zero or less.
                if(counterOffer <= 0) break;
                ExecuteOfferUpdate(false);
                loopNumber++;
                yield return new WaitWhile(() => DecrementOfferButton && Time.time - lastLoopTime < GetSecondsToWait(loopNumber));
            }
        }
    }

    private bool IsButtonUsable(Button button) {
        return button.interactable && AllWindowsCanvas.Instance.AreAllWindowsClosed;
    }

    private void ExecuteOfferUpdate(bool increment)
    {
        // If the offer already equals its rounded-up value, it moves by a full increment or
        // decrement. Otherwise, for example a typed amount, it first snaps to the rounded value in
        // the direction of the press.
        counterOffer = counterOffer == Utils.GetPriceRoundedByIncrement(counterOffer, true)
            ? counterOffer + (increment ? Utils.GetIncrementToIncreasePrice(counterOffer) : Utils.GetDecrementToDecreasePrice(counterOffer)) 
            : Utils.GetPriceRoundedByIncrement(counterOffer, increment);
        
        displayText.text = LocalizationManager.Instance.GetLocalizedStringForCurrency(counterOffer); 
        inputField.text = counterOffer.ToString();
        SoundManager.Instance.PlayShopTableButtonSound(GameManager.Instance.Game.Shop.BaseShop.District);
    }

    private float GetSecondsToWait(int loopNumber) {
        if (loopNumber <= 3) return 0.3f;
        if (loopNumber <= 6) return 0.2f;
        if (loopNumber <= 12) return 0.1f;
        return 0.05f;
    }

    public void OnInputFieldSelect()
    {
        // Saves the current value and empties the field so the user types a fresh number.
        startingDisplayedNumber = long.Parse(string.IsNullOrEmpty(inputField.text) ? "0" : inputField.text);
        inputField.text = "";
    }

    public void OnInputFieldValueChanged() 
    {
        try
        {
            // An empty field clears only the display. counterOffer is not changed until deselect.
            if(string.IsNullOrEmpty(inputField.text))
            {
                displayText.text = "";
                return;
            }
            displayText.text = LocalizationManager.Instance.GetLocalizedStringForCurrency(long.Parse(inputField.text));
        }
        catch(System.Exception e)
        {
            // Text that fails to parse, such as a number too large for long, is logged and
            // cleared.
            Debug.LogException(e);
            inputField.text = "";
        }
    }

    public void OnInputFieldDeselect()
    {
        try
        {
            if(string.IsNullOrEmpty(inputField.text))
            {
                // Leaving the field empty restores the value saved at selection.
                SetOfferValue(startingDisplayedNumber);
                return;
            }
            var value = long.Parse(inputField.text);
            SetOfferValue(value);
        }
        catch(System.Exception e)
        {
            // On a parse failure counterOffer is left as it was.
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Sets all three mirrors with no rounding and no maxOffer check.
    /// </summary>
    public void SetOfferValue(long value)
    {
        displayText.text = LocalizationManager.Instance.GetLocalizedStringForCurrency(value);
        inputField.text = value.ToString();
        counterOffer = value;
    }

    public void SetOfferValueToOriginalValue()
    {
        SetOfferValue(startingDisplayedNumber);
    }

    public bool IncrementOfferButton 
    {
        get { return incrementOfferButton; }
        set { incrementOfferButton = value; }
    }

    public bool DecrementOfferButton 
    {
        get { return decrementOfferButton; }
        set { decrementOfferButton = value; }
    }

    public long CounterOffer
    {
        get { return counterOffer; }
    } 

    //Input field highlight related methods

    //Methods specifics
    public void HighlightCounterOfferDisplay()
    {
        // Highlighting happens only while the control is interactable, but the matching stop
        // methods always hide the panel.
        if(inputField.IsInteractable())
            displayHighlightPanel.gameObject.SetActive(true);
    }

    public void StopHighlightingCounterOfferDisplay()
    {
        displayHighlightPanel.gameObject.SetActive(false);
    }

    public void HighlightNopeButton()
    {
        if(nopeButton.IsInteractable())
            nopeButtonHighlightPanel.gameObject.SetActive(true);
    }

    public void StopHighlightingNopeButton()
    {
        nopeButtonHighlightPanel.gameObject.SetActive(false);
    }

    public void HighlightDealButton()
    {
        if(dealButton.IsInteractable())
            dealButtonHighlightPanel.gameObject.SetActive(true);
    }

    public void StopHighlightingDealButton()
    {
        dealButtonHighlightPanel.gameObject.SetActive(false);
    }

    //Bulk methods
    public void StopHighlithingAll()
    {
        StopHighlightingCounterOfferDisplay();
        StopHighlightingNopeButton();
        StopHighlightingDealButton();
        // BroadcastMessage calls StopHighlightingButton on this object and its children. With the
        // default options, Unity logs an error if nothing receives it.
        BroadcastMessage("StopHighlightingButton");
    }

    /// <summary>
    /// Leaves the deal and nope highlights as they are.
    /// </summary>
    public void StopHighlithingAllButDealNopeButtons()
    {
        StopHighlightingCounterOfferDisplay();
        BroadcastMessage("StopHighlightingButton");
    }  
}
