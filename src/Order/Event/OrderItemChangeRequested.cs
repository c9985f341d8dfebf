using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// <see cref="Client"/> has requested to change an <see cref="OrderItem"/> of an <see cref="Event.Order"/>.
/// <remarks>
/// Internal infrastructure event.
/// </remarks>
/// </summary>
internal record OrderItemChangeRequested(AggregateID<Order> ID, OrderItem OrderItem) : InfrastructureEvent<Order>(ID);
