/*
 * Describes one invoice line: its text, price breakdown, unit amount, quantity and total. Single
 * builds a one-unit line whose unit amount and total are the same price.
 */
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Invoice;

public record InvoiceItem(
	LocalizableString Text,
	PriceItem[] Prices,
	PriceInfo SingleAmount,
	decimal Quantity,
	PriceInfo TotalAmount) : ITransferObject
{
	public static InvoiceItem Single(LocalizableString text, PriceItem[] prices, PriceInfo totalAmount) =>
		new(text, prices, totalAmount, 1, totalAmount);
};
