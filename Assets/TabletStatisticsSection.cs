/*
 * Statistics tab with daily, weekly, monthly and whole-game views; each button loads a localized
 * title and the matching GameStats text into one shared info block through ResetInterface. On
 * enable it chooses a view without playing a sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class TabletStatisticsSection : MonoBehaviour
{
  [SerializeField] private GameObject backButton;
  [SerializeField] private TextMeshProUGUI infoBlockTitle;
  [SerializeField] private TextMeshProUGUI infoBlockDescription;
  [SerializeField] private SelectableButton dailyStatsButton;
  [SerializeField] private SelectableButton weeklyStatsButton;
  [SerializeField] private SelectableButton monthlyStatsButton;
  [SerializeField] private SelectableButton overallStatsButton;
  [SerializeField] private ScrollRect scrollRect;

  private void OnEnable()
  {
    // During EndDay the back button is hidden and the view follows the calendar; in every other
    // phase it is shown and the daily view opens.
    backButton.SetActive(GameManager.Instance.Game.GamePhase != GamePhase.EndDay);
    if (GameManager.Instance.Game.GamePhase != GamePhase.EndDay)
    {
      DailyStatsButton(false);
    }
    else
    {
      // Month end is tested first, so a day that ends both a week and a month opens the monthly
      // view; a day ending neither opens daily.
      if (Utils.IsLastDayOfMonth(GameManager.Instance.Game.Day))
      {
        MonthlyStatsButton(false);
      }
      else if (Utils.IsLastDayOfWeek(GameManager.Instance.Game.Day))
      {
        WeeklyStatsButton(false);
      }
      else
      {
        DailyStatsButton(false);
      }
    }
  }

  public void DailyStatsButton(bool executeSound = true)
  {
    ResetInterface(dailyStatsButton, LocalizationManager.Instance.GetTextByKey("dailyStats"), GameManager.Instance.Game.GameStats.DailyStatsText(), executeSound);
  }

  public void WeeklyStatsButton(bool executeSound = true)
  {
    ResetInterface(weeklyStatsButton, LocalizationManager.Instance.GetTextByKey("weeklyStats"), GameManager.Instance.Game.GameStats.WeeklyStatsText(), executeSound);
  }

  public void MonthlyStatsButton(bool executeSound = true)
  {
    ResetInterface(monthlyStatsButton, LocalizationManager.Instance.GetTextByKey("monthlyStats"), GameManager.Instance.Game.GameStats.MonthlyStatsText(), executeSound);
  }

  /// <summary>
  /// OnEnable never selects this view; it opens only from its button.
  /// </summary>
  public void GameStatsButton(bool executeSound = true)
  {
    ResetInterface(overallStatsButton, LocalizationManager.Instance.GetTextByKey("gameStats"), GameManager.Instance.Game.GameStats.GameStatsText(), executeSound);
  }

  /// <summary>
  /// Exactly one tab is highlighted, and the scroll position resets to the top-left, because
  /// normalizedPosition (0,1) is top-left.
  /// </summary>
  private void ResetInterface(SelectableButton buttonToHighlight, string title, string description, bool executeSound)
  {
    dailyStatsButton.SetSelected(buttonToHighlight == dailyStatsButton);
    weeklyStatsButton.SetSelected(buttonToHighlight == weeklyStatsButton);
    monthlyStatsButton.SetSelected(buttonToHighlight == monthlyStatsButton);
    overallStatsButton.SetSelected(buttonToHighlight == overallStatsButton);
    scrollRect.normalizedPosition = new Vector2(0, 1);
    infoBlockTitle.text = title;
    infoBlockDescription.text = description;
    // Sound plays after the content swap; OnEnable passes false so automatic selection stays
    // silent.
    if (executeSound) { SoundManager.Instance.PlayTabletButtonSound(); }
  }
}
