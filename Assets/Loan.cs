/*
 * Models a fixed-term loan taken on a given game day. Interest is computed once in the
 * constructor, and repayment is split into equal weekly installments due every seven days after
 * the start. Day-based queries walk the installment days startDay+7, startDay+14, and so on up to
 * the term end. Every query throws ArgumentException for days past the term end.
 */
using System;
using UnityEngine;

[Serializable]
public class Loan
{
	[SerializeField]
	private string id = Guid.NewGuid().ToString("D");
	public string Id { get { return id; } }

	[SerializeField]
	private long value;
	public long Value { get { return value; } }

	[SerializeField]
	private long interests;

	[SerializeField]
	private int startDay;
	public int StartDay { get { return startDay; } }

	[SerializeField]
	private int durationInWeeks;

    public Loan(long value, int startDay)
    {
        if (value < GlobalConstants.LOAN_MINIMUM_VALUE)
        {
            Debug.LogError("Loan value is less than LOAN_MINIMUM_VALUE!");
            throw new ArgumentException("Loan value is less than LOAN_MINIMUM_VALUE!");
        }
        this.value = value;
        // Interest is a fixed share of the principal, fixed at creation and never recalculated.
        this.interests = Utils.RoundToLong(value * GlobalConstants.LOAN_INTERESTS);
        this.startDay = startDay;
        this.durationInWeeks = GlobalConstants.LOAN_DURATION_IN_WEEKS;
    }

	public long TotalAmount { get { return value + interests; } }

	/// <summary>
	/// Each installment is rounded on its own, so the installments together can differ slightly
	/// from TotalAmount.
	/// </summary>
	public long WeeklyInstallment { get { return Utils.RoundToLong(TotalAmount / (float)durationInWeeks); } }

	/// <summary>
	/// Example: startDay 10 and 4 weeks give installments on days 17, 24, 31 and 38, and a term end
	/// of 38.
	/// </summary>
	public int TermEndDay { get { return startDay + (7 * durationInWeeks); } }

	public bool IsInstallmentDay(int currentDay)
	{
		// Scans installments in order and stops early once the days pass currentDay; with the
		// example above, 24 returns true and 25 returns false after reaching 31.
		for (int installmentCounter = 1; installmentCounter <= this.durationInWeeks; installmentCounter++)
		{
			int installmentDay = this.startDay + (7 * installmentCounter);
			if (installmentDay == currentDay)
			{
				return true;
			}
			else if (installmentDay > currentDay)
			{
				break;
			}
		}

		return false;
	}

	public bool IsTermEndDay(int currentDay)
	{
		return currentDay == this.TermEndDay;
	}

	public int GetNextInstallmentDay(int currentDay)
	{
		// Returns the first installment strictly after currentDay: day 24 yields 31, and day 38 or
		// later throws.
		for (int installmentCounter = 1; installmentCounter <= this.durationInWeeks; installmentCounter++)
		{
			int installmentDay = this.startDay + (7 * installmentCounter);
			if (installmentDay > currentDay)
			{
				return installmentDay;
			}
		}

        Debug.LogError("GetNextInstallmentDay: Loan is overdue for currentDay = " + currentDay.ToString() + "!");
		throw new ArgumentException("GetNextInstallmentDay: Loan is overdue for currentDay = " + currentDay.ToString() + "!");
	}

    public int GetDaysToNextInstallment(int currentDay)
    {
        // Only days past TermEndDay are rejected here; any day GetNextInstallmentDay cannot serve
        // makes it throw.
        if (currentDay > this.TermEndDay)
        {
            Debug.LogError("GetDaysToNextInstallment: Loan is overdue for currentDay = " + currentDay.ToString() + "!");
            throw new ArgumentException("GetDaysToNextInstallment: Loan is overdue for currentDay = " + currentDay.ToString() + "!");
        }

        int nextInstallmentDay = this.GetNextInstallmentDay(currentDay);

        return nextInstallmentDay - currentDay;
    }

	public int GetDaysToTermEnd(int currentDay)
	{
		if (currentDay > this.TermEndDay)
		{
            Debug.LogError("GetDaysToTermEnd: Loan is overdue for currentDay = " + currentDay.ToString() + "!");
			throw new ArgumentException("GetDaysToTermEnd: Loan is overdue for currentDay = " + currentDay.ToString() + "!");
		}

		int dayAmount = this.TermEndDay - currentDay;

		return dayAmount;
	}

	public long GetPaidInstallmentsAmount(int currentDay)
	{
		if (currentDay > this.TermEndDay)
		{
            Debug.LogError("GetPaidInstallmentsAmount: Loan is overdue for currentDay = " + currentDay.ToString() + "!");
			throw new ArgumentException("GetPaidInstallmentsAmount: Loan is overdue for currentDay = " + currentDay.ToString() + "!");
		}

		long paidInstallmentAmount = 0;
		// Counts installments whose day is on or before currentDay: with a weekly 250 from days 17
		// and 24, day 24 gives 500.
		for (int installmentCounter = 1; installmentCounter <= this.durationInWeeks; installmentCounter++)
		{
			if (startDay + (7 * installmentCounter) > currentDay)
			{
				break;
			}
			paidInstallmentAmount += this.WeeklyInstallment;
		}

		return paidInstallmentAmount;
	}

	public long GetRemainingAmount(int currentDay)
	{
		if (currentDay > this.TermEndDay)
		{
            Debug.LogError("GetRemainingAmount: Loan is overdue for currentDay = " + currentDay.ToString() + "!");
			throw new ArgumentException("GetRemainingAmount: Loan is overdue for currentDay = " + currentDay.ToString() + "!");
		}

		// Example: TotalAmount 1000 with 500 paid by day 24 leaves 500.
		long remainingAmount = this.TotalAmount - GetPaidInstallmentsAmount(currentDay);

		return remainingAmount;
	}

	public override string ToString()
	{
		return string.Format("[Loan: Id={0}, Value={1}, Interests={2}, StartDay={3}, DurationInWeeks={4}]", this.id, this.value, this.interests, this.startDay, this.durationInWeeks);
	}
}
