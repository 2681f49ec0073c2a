/*
 * Holds one serializable investment: an amount, a risk level, its start day and a term length
 * taken from a global constant when it is built. The end day is derived from the start day and the
 * stored week count, and callers test the current day against it through IsTermEndDay and
 * GetDaysToTermEnd. A value below the global minimum is logged and thrown, so no object is created
 * for it.
 */
using System;
using UnityEngine;

[Serializable]
public class Investment
{
    [SerializeField] private string id;
    [SerializeField] private long value;
    [SerializeField] private InvestmentRisk risk;
    [SerializeField] private int startDay;
    [SerializeField] private int durationInWeeks;

    /// <summary>
    /// Throws for values under 10000; every investment runs for 2 weeks.
    /// </summary>
    public Investment(long value, InvestmentRisk risk, int startDay)
    {
        if(value<GlobalConstants.INVESTMENT_MINIMUM_VALUE)
        {
            Debug.LogError("Investment value is less than LOAN_MINIMUM_VALUE!");
            throw new ArgumentException("Investment value is less than LOAN_MINIMUM_VALUE!");
        }

        // Each investment gets a fresh GUID in the hyphenated "D" format.
        id = Guid.NewGuid().ToString("D");
        this.value = value;
        this.risk = risk;
        this.startDay = startDay;
        // The week count is stored on the instance and serialized, so TermEndDay keeps using it
        // even if the constant later changes.
        durationInWeeks = GlobalConstants.INVESTMENT_DURATION_IN_WEEKS;
    }

    public string Id
    {
        get
        {
            return id;
        }
    }

    public long Value
    {
        get
        {
            return value;
        }
    }

    public InvestmentRisk Risk
    {
        get
        {
            return risk;
        }
    }

    public int StartDay
    {
        get
        {
            return startDay;
        }
    }

    public int TermEndDay
    {
        get
        {
            // E.g. start day 10 ends on day 24.
            return startDay + 7 * durationInWeeks;
        }
    }

    public bool IsTermEndDay(int currentDay)
    {
        // Exact match only; a skipped day never reports the term end.
        return currentDay == TermEndDay;
    }

    public int GetDaysToTermEnd(int currentDay)
    {
        // Throws once past the end day; the end day itself gives 0.
        if(currentDay>TermEndDay)
        {
            Debug.LogError("GetDaysToTermEnd: Investment is overdue for currentDay = " + currentDay.ToString() + "!");
            throw new ArgumentException("GetDaysToTermEnd: Investment is overdue for currentDay = " + currentDay.ToString() + "!");
        }

        // Days before the start day are not rejected, so the result can be longer than the full
        // term.
        return TermEndDay - currentDay;
    }

    public override string ToString()
    {
        return string.Format("[Loan: Id={0}, Value={1}, Risk={2}, StartDay={3}, DurationInWeeks={4}]", id, value, risk.ToString(), startDay, durationInWeeks);
    }
}
