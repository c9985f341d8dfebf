using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Invoice.Command;

/// <summary>
///   Prints an invoice.
/// </summary>
public record PrintInvoice(AggregateID<Invoice> ID) : AggregateCommand<Invoice>(ID);
