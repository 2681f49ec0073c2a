/*
 * Turns press and release on an arrow button into a held flag on CounterOfferDisplay, choosing the
 * increment or decrement flag by isIncrementButton. When isButtonActive is false, pointer events
 * change nothing. It also toggles a highlight panel.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CounterOfferArrowPointerListener: MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private CounterOfferDisplay counterOfferDisplay;
    [SerializeField] private Image highlightPanel;
    [SerializeField] private bool isIncrementButton;
    [SerializeField] private bool isButtonActive;

    /// <summary>
    /// The flag stays true from pointer down until pointer up, for as long as the button is held.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (isButtonActive)
        {
            if (isIncrementButton)
                counterOfferDisplay.IncrementOfferButton = true;
            else
                counterOfferDisplay.DecrementOfferButton = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isButtonActive)
        {
            if (isIncrementButton)
                counterOfferDisplay.IncrementOfferButton = false;
            else
                counterOfferDisplay.DecrementOfferButton = false;
        }
    }

    public void HighlightButton()
    {
        // The highlight appears only when the Button is interactable, but StopHighlightingButton
        // hides it unconditionally.
        if(GetComponent<Button>().IsInteractable())
            highlightPanel.gameObject.SetActive(true);
    }

    public void StopHighlightingButton()
    {
        highlightPanel.gameObject.SetActive(false);
    }
}
