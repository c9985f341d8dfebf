using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// <see cref="Client"/> has requested cancellation of an <see cref="OrderItem"/> of an <see cref="Event.Order"/>.
/// <remarks>
/// Internal infrastructure event.
/// </remarks>
/// </summary>
internal record OrderItemCancellationRequested(AggregateID<Order> ID, AggregateID<OrderItem> OrderItemID) : InfrastructureEvent<Order>(ID);
