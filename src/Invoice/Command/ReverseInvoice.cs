using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

// ReSharper disable ArrangeThisQualifier

namespace ALBELOR.ContextComponents.Shop.BC.Invoice.Command;

/// <summary>
///   Reverses an invoice for an order.
/// </summary>
/// <param name="ID"> The ID of the new reversion invoice.</param>
/// <param name="OriginalInvoice"> The ID of the invoice to be reversed.</param>
/// <param name="InvoiceInfo"> The new info for the reversion invoice. Usually a more precise version of what the original invoice had.
/// Same as the info on the original invoice, but with reversed price positions.</param>
/// <param name="NumberProvider"> The number provider is used to determine the invoice's number.</param>
/// 
/// Returns: <see cref="Event.InvoiceReversed"/>
public record ReverseInvoice(AggregateID<Invoice> ID, AggregateID<Invoice> OriginalInvoice, InvoiceInfo InvoiceInfo, IInvoiceNumberProvider NumberProvider) : AggregateCommand<Invoice>(ID);
