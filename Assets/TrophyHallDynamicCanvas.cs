/*
 * Returns to the main menu from the trophy hall, or shows a generic info window whose localized
 * title and description match the trophy canvas's active tab.
 */
using System;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class TrophyHallDynamicCanvas : MonoBehaviour
{
    [SerializeField]
    private TrophyHallCanvas _trophyHallCanvas;
    [SerializeField]
    private Button _backButton;
    [SerializeField]
    private Button _infoButton;

    private void Awake()
    {
        _backButton.onClick.AddListener(OnBackButtonPressed);
        _infoButton.onClick.AddListener(OnInfoButtonPressed);
    }

    private void OnDestroy()
    {
        _backButton.onClick.RemoveAllListeners();
        _infoButton.onClick.RemoveAllListeners();
    }

    private void OnBackButtonPressed()
    {
        LevelManager.Instance.LoadMainMenu();
        SoundManager.Instance.PlayTabletBackButtonSound();
    }

    private void OnInfoButtonPressed()
    {
        switch (_trophyHallCanvas.ActiveTab)
        {
            case TrophyHallTab.BEST_SOLD:
                AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey("trophyHallHighestSales"),
                    TextService.TrophyHallHighestSalesDescription(), true);
                break;
            case TrophyHallTab.BEST_PURCHASED:
                AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey("trophyHallHighestPurchases"),
                    TextService.TrophyHallHighestPurchasesDescription(), true);
                break;
            case TrophyHallTab.PERSONAL_COLLECTION:
                AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey("trophyHallPersonalCollection"),
                    TextService.TrophyHallPersonalCollectionDescription(), true);
                break;
            default:
                // Any tab value outside the three handled cases throws instead of showing a
                // window.
                throw new Exception($"{_trophyHallCanvas.ActiveTab} is an unknown value");
        }
    }
}
