/*
 * Event record carrying a newly issued invoice's ID and its invoice info.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

// ReSharper disable ArrangeThisQualifier

namespace ALBELOR.ContextComponents.Shop.BC.Invoice.Event;

public record InvoiceIssued(AggregateID<Invoice> ID, InvoiceInfo Invoice) : AggregateEvent<Invoice>(ID);
