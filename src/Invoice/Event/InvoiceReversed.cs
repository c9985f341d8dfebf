/*
 * Event carrying the new reversion invoice's ID and info, including its order ID.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

// ReSharper disable ArrangeThisQualifier

namespace ALBELOR.ContextComponents.Shop.BC.Invoice.Event;

public record InvoiceReversed(AggregateID<Invoice> ID, InvoiceInfo Invoice) : AggregateEvent<Invoice>(ID);
