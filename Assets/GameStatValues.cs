/*
 * Holds one game statistic as four long totals: for the current day, week, month and the whole
 * game. Callers either accumulate into all four with Increase or keep them as per-period maxima
 * with CheckAndIncrementMaximumValue. The reset methods clear a single period; no method resets
 * the game total. Unity serializes the private fields through SerializeField.
 */
using System;
using UnityEngine;

[Serializable]
public class GameStatValues
{
    [SerializeField] private long dailyTotal;
    [SerializeField] private long weeklyTotal;
    [SerializeField] private long monthlyTotal;
    [SerializeField] private long gameTotal;

    public long DailyTotal
    {
        get
        {
            return dailyTotal;
        }

        set
        {
            dailyTotal = value;
        }
    }

    public long WeeklyTotal
    {
        get
        {
            return weeklyTotal;
        }

        set
        {
            weeklyTotal = value;
        }
    }

    public long MonthlyTotal
    {
        get
        {
            return monthlyTotal;
        }

        set
        {
            monthlyTotal = value;
        }
    }

    public long GameTotal
    {
        get
        {
            return gameTotal;
        }

        set
        {
            gameTotal = value;
        }
    }

    /// <summary>
    /// Only the daily total is cleared; the weekly, monthly and game totals keep their values.
    /// </summary>
    public void ResetDaily()
    {
        dailyTotal = 0L;
    }

    public void ResetWeekly()
    {
        weeklyTotal = 0L;
    }

    public void ResetMonthly()
    {
        monthlyTotal = 0L;
    }

    /// <summary>
    /// The same amount is added to every period, so a negative value lowers all four totals.
    /// </summary>
    public void Increase(long value)
    {
        dailyTotal += value;
        weeklyTotal += value;
        monthlyTotal += value;
        gameTotal += value;
    }

    /// <summary>
    /// Treats each total as a running maximum; with daily 50, weekly 80 and newValue 60, daily
    /// becomes 60 and weekly stays 80.
    /// </summary>
    public void CheckAndIncrementMaximumValue(long newValue)
    {
        if (newValue > dailyTotal)
        {
            dailyTotal = newValue;
        }
        if (newValue > weeklyTotal)
        {
            weeklyTotal = newValue;
        }
        if (newValue > monthlyTotal)
        {
            monthlyTotal = newValue;
        }
        if (newValue > gameTotal)
        {
            gameTotal = newValue;
        }
    }

    public override string ToString()
    {
        return string.Format("[GameStatValues: DailyTotal={0}, WeeklyTotal={1}, MonthlyTotal={2}, GameTotal={3}]", dailyTotal, weeklyTotal, monthlyTotal, gameTotal);
    }
}
