/*
 * An event-sourced projection that hands out invoice numbers for each number-range prefix and each
 * period. When it handles InvoiceIssued and InvoiceReversed events, it counts the numbers used in
 * each month or year of each range. NextNumber formats the next counter value but does not record
 * it, so the count only moves on once the matching event is applied. The month and year variants
 * differ only in how an invoice date maps to its period and in the digit layout.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice.Event;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Invoice;

public abstract class InvoiceNumberProvider<T> : Projection<T>, IInvoiceNumberProvider
{
	/// <summary>
	/// Keyed by the invoice's NumberRange string. Entries are created when first needed and are
	/// never removed.
	/// </summary>
	protected readonly Dictionary<string, NumberRange> NumberRanges = new();

	protected abstract class NumberRange
	{
		public string Value { get; }
		protected abstract string GetFormattedString(DateOnly dateRange, uint number);
		protected abstract DateOnly GetDateRange(InvoiceInfo invoice);

		private readonly uint FirstNumber;

		/// <summary>
		/// Counts the numbers used in each period, keyed by the period's start date. It stores a
		/// count, not the highest number seen.
		/// </summary>
		private readonly Dictionary<DateOnly, uint> InvoicesPerDateRange = new();

		public NumberRange(string value, uint firstNumber)
		{
			Value = value;
			FirstNumber = firstNumber;
		}

		public void AddNumber(InvoiceInfo invoice)
		{
			var dateRange = GetDateRange(invoice);
			if (!InvoicesPerDateRange.ContainsKey(dateRange))
				InvoicesPerDateRange.Add(dateRange, 1);
			else
				InvoicesPerDateRange[dateRange]++;
		}

		/// <summary>
		/// Example: with FirstNumber 0 and two issued invoices in March 2024 under range "R", the
		/// counter is 2, so the month provider returns "R2403003".
		/// </summary>
		public string NextNumber(InvoiceInfo invoice)
		{
			var dateRange = GetDateRange(invoice);
			if (!InvoicesPerDateRange.TryGetValue(dateRange, out var currentCounter))
				currentCounter = 0;

			// Calling this twice with no event applied in between returns the same number both
			// times.
			return GetFormattedString(dateRange, FirstNumber + currentCounter + 1);
		}
	}

	protected abstract NumberRange GetNewNumberRange(string numberRange, uint firstNumber);

	private void MarkNumberAsUsed(InvoiceInfo invoice)
	{
		var numberRange = GetNumberRange(invoice);
		numberRange.AddNumber(invoice);
	}

	public string NextNumber(InvoiceInfo invoice)
	{
		var numberRange = GetNumberRange(invoice);
		return numberRange.NextNumber(invoice);
	}

	protected NumberRange GetNumberRange(InvoiceInfo invoice)
	{
		var numberRangeString = invoice.NumberRange;
		if (!NumberRanges.TryGetValue(numberRangeString, out var numberRange))
			NumberRanges.Add(numberRangeString, numberRange = GetNewNumberRange(numberRangeString, Offset));

		return numberRange;
	}

	/// <summary>
	/// This value becomes the first number of every new range. Overriding it shifts all numbers in
	/// every period; for example, Offset 100 makes the first yearly number "00101".
	/// </summary>
	protected virtual uint Offset => 0;

	private void On(InvoiceIssued @event)
	{
		MarkNumberAsUsed(@event.Invoice);
	}

	private void On(InvoiceReversed @event)
	{
		// A reversal uses up a number in its range and period, just as an issued invoice does.
		MarkNumberAsUsed(@event.Invoice);
	}
}

public sealed class MonthInvoiceNumberRangeProvider
	: BaseMonthInvoiceNumberRangeProvider<MonthInvoiceNumberRangeProvider>
{
}

public class BaseMonthInvoiceNumberRangeProvider<T> : InvoiceNumberProvider<T>
{
	private class MonthNumberRange : NumberRange
	{
		public MonthNumberRange(string value, uint firstNumber) : base(value, firstNumber)
		{ }

		protected override DateOnly GetDateRange(InvoiceInfo invoice)
		{
			var date = invoice.Date;
			// Every date in a month maps to day 1, so all of that month's invoices share one
			// counter.
			return new(date.Year, date.Month, 1);
		}

		/// <summary>
		/// The number is padded to at least three digits. Numbers above 999 simply get longer.
		/// </summary>
		protected override string GetFormattedString(DateOnly dateRange, uint number) =>
			$"{Value}{dateRange:yyMM}{number:000}";
	}

	protected override NumberRange GetNewNumberRange(string numberRange, uint firstNumber) =>
		new MonthNumberRange(numberRange, firstNumber);
}

public sealed class YearInvoiceNumberRangeProvider
	: BaseYearInvoiceNumberRangeProvider<YearInvoiceNumberRangeProvider>
{
}

public abstract class BaseYearInvoiceNumberRangeProvider<T> : InvoiceNumberProvider<T>
{
	private class YearNumberRange : NumberRange
	{
		public YearNumberRange(string value, uint firstNumber) : base(value, firstNumber)
		{ }

		protected override DateOnly GetDateRange(InvoiceInfo invoice)
		{
			// Each year maps to its January 1st. Numbers are padded to five digits, as in
			// "R2400001".
			return new(invoice.Date.Year, 1, 1);
		}
		protected override string GetFormattedString(DateOnly dateRange, uint number) =>
				$"{Value}{dateRange:yy}{number:00000}";
	}

	protected override NumberRange GetNewNumberRange(string numberRange, uint firstNumber) =>
		new YearNumberRange(numberRange, firstNumber);
}
