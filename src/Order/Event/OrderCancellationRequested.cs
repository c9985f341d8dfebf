using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// <see cref="Client"/> has request cancellation of an <see cref="Event.Order"/>.
/// </summary>
/// <remarks>
/// Internal infrastructure event.
/// </remarks>
internal record OrderCancellationRequested(AggregateID<Order> ID, string Reason) : InfrastructureEvent<Order>(ID);
