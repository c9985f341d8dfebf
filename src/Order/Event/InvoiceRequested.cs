using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// <see cref="Client"/> has requested an invoice for an <see cref="Event.Order"/>.
/// </summary>
public record InvoiceRequested(AggregateID<Order> ID) : InfrastructureEvent<Order>(ID);
