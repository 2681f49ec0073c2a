/*
 * Runs the tablet's bank tab: three SelectableButtons switch between info panels found among its
 * children, and the overview is reopened each time the section is enabled. Panels are matched by
 * type, so each button shows only the panels of its own class and hides the rest.
 */
using UnityEngine;

public class TabletBankSection : MonoBehaviour
{
    [SerializeField] SelectableButton _overviewButton;
    [SerializeField] SelectableButton _loansButton;
    [SerializeField] SelectableButton _investmentsButton;

    IBankSectionInfoPanel[] _bankWindows;
    SelectableButton _activeButton;

    private void Awake()
    {
        // Includes inactive children so hidden panels are found and can be turned on later.
        _bankWindows = GetComponentsInChildren<IBankSectionInfoPanel>(true);

        _overviewButton.Button.onClick.AddListener(() =>
        {
            ActivateBankPanel<BankOverviewInfoPanel>(_overviewButton);
        });
        _loansButton.Button.onClick.AddListener(() =>
        {
            ActivateBankPanel<BankLoansInfoPanel>(_loansButton);
        });
        _investmentsButton.Button.onClick.AddListener(() =>
        {
            ActivateBankPanel<BankInvestmentsInfoPanel>(_investmentsButton);
        });
    }

    private void OnEnable()
    {
        ActivateBankPanel<BankOverviewInfoPanel>(_overviewButton);
    }

    private void OnDisable()
    {
        // Clearing the active button makes the next OnEnable treat the overview as a new
        // selection, so it's highlighted again without a sound.
        _activeButton?.SetSelected(false);
        _activeButton = null;
    }

    private void OnDestroy()
    {
        _overviewButton.Button.onClick.RemoveAllListeners();
        _loansButton.Button.onClick.RemoveAllListeners();
        _investmentsButton.Button.onClick.RemoveAllListeners();
    }

    private void ActivateBankPanel<T>(SelectableButton newActiveButton) where T : IBankSectionInfoPanel
    {
        if (_activeButton != newActiveButton)
        {
            // The sound plays only when switching from another button, not on the first selection
            // after enabling.
            if (_activeButton != null)
            {
                SoundManager.Instance.PlayTabletButtonSound();
            }

            _activeButton?.SetSelected(false);
            newActiveButton.SetSelected(true);
            _activeButton = newActiveButton;
        }

        // Runs even when the same button is clicked again, re-toggling every panel.
        for (int i = 0; i < _bankWindows.Length; i++)
        {
            _bankWindows[i].ActivateWindow(_bankWindows[i] is T);
        }
    }
}
