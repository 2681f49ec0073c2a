/*
 * An arrow button that repeats while held. Pointer down starts a coroutine that fires
 * ArrowButtonPressed with this button's side at once and then at shrinking intervals, until
 * pointer up or until the button is made non-interactive. _button is only fetched inside
 * SetButtonInteractivity, so the pointer handlers depend on that having been called first.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BankOfferButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Which side this instance is; it is sent with each event and matched against the side
    /// argument in SetButtonInteractivity.
    /// </summary>
    [SerializeField] private bool _isRightButton = true;
    [SerializeField] private float _startingTickWaitTime = 0.3f;
    [SerializeField] private float _minimumTickWaitTime = 0.025f;
    [SerializeField] private float _tickTimeDecreaseStep = 0.025f;
    private bool                                       _isButtonPressed;
    private IEnumerator                                _buttonTimerEnumerator;
    private Button                                     _button;
    
    public event Action<bool> ArrowButtonPressed;
 
    #region Implementations

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_button.interactable)
        {
            _buttonTimerEnumerator = OnButtonKeptPressed();
            StartCoroutine(_buttonTimerEnumerator);
        }
    }

    /// <summary>
    /// When the button is no longer interactable this does nothing, because SetButtonInteractivity
    /// already stopped the coroutine when it disabled the button.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (_button.interactable)
        {
            StopCoroutine(_buttonTimerEnumerator);
            _isButtonPressed = false;
        }
    }

    #endregion

    /// <summary>
    /// Callers pass both sides to every button, so only the call matching _isRightButton changes
    /// interactivity; either call activates the object.
    /// </summary>
    public void SetButtonInteractivity(bool isRightButton, bool isActive)
    {
        if (_button == null)
        {
            _button = GetComponent<Button>();
        }
        
        if (_isRightButton == isRightButton)
        {
            _button.interactable = isActive;
            
            if (!isActive && _buttonTimerEnumerator != null)
            {
                StopCoroutine(_buttonTimerEnumerator);
                _isButtonPressed = false;
            }
        }
        
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    private IEnumerator OnButtonKeptPressed()
    {
        _isButtonPressed = true;
        
        float interval = _startingTickWaitTime;
        while (_isButtonPressed)
        {
            // The cut grows as the interval shrinks. Starting from 0.3 with a step of 0.025, the
            // intervals go 0.275, then 0.275 − 1.025 × 0.025 ≈ 0.2494, and so on down to the 0.025
            // floor set by Mathf.Max.
            interval -= (interval > _minimumTickWaitTime) 
                      ? (1f + _startingTickWaitTime - interval) * _tickTimeDecreaseStep 
                      : 0f;
            interval = Mathf.Max(interval, _minimumTickWaitTime);
            // The event fires before the first wait, so a single press gives one immediate step.
            ArrowButtonPressed?.Invoke(_isRightButton);
            SoundManager.Instance.PlayMainMenuButtonSound();
            
            yield return new WaitForSeconds(interval);
        }

        _isButtonPressed = false;

        yield return null;
    }
}
