/*
 * Expiration definitions that each map a start date to an expiration date. The result is either
 * relative to the start or at a fixed month or date.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ExpirationDate;

#region Implementation

public record RelativeYearExpiration(int Years, bool KeepExactDay) : IExpirationDefinition
{
	public void AssertValidInfo<T>(AggregateID<T> id)
	{
		ValidationHelper.AssertValidQuantity(Years, id, "years");
	}

	public DateOnly GetExpirationDate(DateOnly startDate)
	{
		if (!KeepExactDay)
			//Start date always is january first
			startDate = new DateOnly(startDate.Year, 1, 1);
		// AddYears moves February 29 to February 28 when the target year is not a leap year.
		return startDate.AddYears(Years);
	}
}

public record AbsoluteMonthExpiration(int Month, int NeededBufferMonths) : IExpirationDefinition
{
	public void AssertValidInfo<T>(AggregateID<T> id)
	{
		if (Month is < 1 or > 12)
			throw new BCException<T>($"{Month} is not a valid month", id);
		ValidationHelper.AssertPositive(NeededBufferMonths, id, "buffer");
	}

	public DateOnly GetExpirationDate(DateOnly startDate)
	{
		var bufferEnd = startDate.AddMonths(NeededBufferMonths);

		// The result is always the first of Month. With Month 3 and buffer 2, a February start
		// gives a bufferEnd in April; 3 is not after 4, so the result is March 1 of the next year.
		// An equal month also rolls over to the next year.
		return new DateOnly(bufferEnd.Year + (Month > bufferEnd.Month ? 0 : 1), Month, 1);
	}
}

public record RelativeMonthExpiration(int Months, bool KeepExactDay) : IExpirationDefinition
{
	public void AssertValidInfo<T>(AggregateID<T> id)
	{
		ValidationHelper.AssertPositive(Months, id, null);
	}

	public DateOnly GetExpirationDate(DateOnly startDate)
	{
		if (!KeepExactDay)
			//Start date always is the first of the month
			startDate = new DateOnly(startDate.Year, startDate.Month, 1);

		// AddMonths clamps the day to the target month's length, so January 31 plus one month
		// lands on the last day of February.
		return startDate.AddMonths(Months);
	}
}
public record AbsoluteDateExpiration(DateOnly ExpirationDate) : IExpirationDefinition
{
	public void AssertValidInfo<T>(AggregateID<T> id)
	{ }

	public DateOnly GetExpirationDate(DateOnly startDate)
	{
		// Ignores the start date, so in a chain it replaces whatever earlier definitions produced.
		return this.ExpirationDate;
	}
}
#endregion
