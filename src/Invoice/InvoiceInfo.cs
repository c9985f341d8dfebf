/*
 * Holds the data of one invoice. Its total is the sum of its items' total prices, and it offers a
 * case-insensitive substring search on the invoice number.
 */
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Invoice;

public record InvoiceInfo : ITransferObject
{
	public Languages Language { get; init; }

	public AggregateID<Order.Order> OrderID { get; init; }

	public DateOnly Date { get; init; }

	public DateOnly DueDate { get; init; }

	public string Address { get; init; }

	public string NumberRange { get; init; }

	public string Number { get; init; }

	public InvoiceItem[] Items { get; init; }

	public decimal DepositAmount { get; init; }

	/// <summary>
	/// If Items is null or empty, the result is PriceInfo.Zero. The summed total carries
	/// PriceDefinition.None.
	/// </summary>
	public PriceInfo GetAmount() =>
		Items?.Select(i => i.TotalAmount)?.Sum() ?? PriceInfo.Zero;

	/// <summary>
	/// Matches any substring of the number, so searching "12" finds "R2401012". A null Number never
	/// matches.
	/// </summary>
	public bool Contains(string number) =>
		Number is not null && Number.Contains(number, StringComparison.OrdinalIgnoreCase);
}
