/*
 * Shows the in-game day of week, week of month and month number, all derived from the single
 * Game.Day counter. It renders once in Start and again on every OnChangeDay event while the
 * component is enabled.
 */
using UnityEngine;
using TMPro;

public class ShopCalendar : MonoBehaviour
{
  [SerializeField] private TextMeshProUGUI day;
  [SerializeField] private TextMeshProUGUI week;
  [SerializeField] private TextMeshProUGUI month;

  private void Start()
  {
    ShowCalendar();
  }

  private void OnEnable()
  {
    GameManager.Instance.Game.OnChangeDay += CalendarUpdater;
  }

  private void OnDisable()
  {
    GameManager.Instance.Game.OnChangeDay -= CalendarUpdater;
  }

  private void CalendarUpdater()
  {
    ShowCalendar();
  }

  private void ShowCalendar()
  {
    day.text = Utils.GetDayOfWeekNumber(GameManager.Instance.Game.Day).ToString();
    week.text = Utils.GetWeekOfMonthNumber(GameManager.Instance.Game.Day).ToString();
    month.text = Utils.GetMonthNumber(GameManager.Instance.Game.Day).ToString();
  }
}
