namespace ALBELOR.ContextComponents.Shop.BC.Invoice;

/// <summary>
/// Hands out the next invoice number for an invoice.
/// </summary>
public interface IInvoiceNumberProvider
{
	string NextNumber(InvoiceInfo invoice);
}
