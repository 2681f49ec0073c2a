/*
 * Steps through the trophy hall tabs with previous and next buttons. Each press moves ActiveTab by
 * one enum step, fires the matching Animator trigger and disables the button at either end, so
 * ActiveTab stays between BEST_SOLD and PERSONAL_COLLECTION. The info canvas reads ActiveTab.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrophyHallCanvas : MonoBehaviour
{
    [SerializeField]
    private Button _prevTabButton;
    [SerializeField]
    private Button _nextTabButton;
    private Animator _animator;

    public TrophyHallTab ActiveTab { get; private set; }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        
        _prevTabButton.onClick.AddListener(() => OnTabButtonPressed(true));
        _nextTabButton.onClick.AddListener(() => OnTabButtonPressed(false));

        ActiveTab = TrophyHallTab.BEST_SOLD;
        SetTabsButtonsAvailability();
    }
    
    private void OnDestroy()
    {
        _prevTabButton.onClick.RemoveAllListeners();
        _nextTabButton.onClick.RemoveAllListeners();
    }

    private void SetTabsButtonsAvailability()
    {
        // The previous button is off on the first tab and the next button is off on the last.
        _prevTabButton.interactable = ActiveTab != TrophyHallTab.BEST_SOLD;
        _nextTabButton.interactable = ActiveTab != TrophyHallTab.PERSONAL_COLLECTION;
    }

    private void OnTabButtonPressed(bool isLeftButton)
    {
        SoundManager.Instance.PlayMoveTabletSound();

        // Enum arithmetic keeps ActiveTab in range only because the end buttons are disabled.
        ActiveTab += isLeftButton ? -1 : 1;
        _animator.SetTrigger(isLeftButton ? "PrevTab" : "NextTab");
        SetTabsButtonsAvailability();
    }
}
