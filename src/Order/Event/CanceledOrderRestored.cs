using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// Canceled <see cref="Event.Order"/> is being restored to available state.
/// </summary>
public record CanceledOrderRestored(AggregateID<Order> ID) : AggregateEvent<Order>(ID);
