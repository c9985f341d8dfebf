using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

// ReSharper disable ArrangeThisQualifier

namespace ALBELOR.ContextComponents.Shop.BC.Invoice.Command;

/// <summary>
///   Creates an invoice for an order.
/// </summary>
/// <param name="NumberProvider"> The number provider is used to determine the invoice's number.</param>
/// 
/// Returns: <see cref="Event.InvoiceIssued"/>
public record IssueInvoice(AggregateID<Invoice> ID, InvoiceInfo Invoice, IInvoiceNumberProvider NumberProvider) : AggregateCommand<Invoice>(ID);
