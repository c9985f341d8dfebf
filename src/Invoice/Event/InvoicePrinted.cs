/*
 * Event naming a printed invoice; the projection flags its order group.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Invoice.Event;

public record InvoicePrinted(AggregateID<Invoice> ID) : AggregateEvent<Invoice>(ID);
