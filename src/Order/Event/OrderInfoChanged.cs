using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// Information regarding an <see cref="Event.Order"/> was changed.
/// </summary>
public record OrderInfoChanged(AggregateID<Order> ID, OrderInfo Order) : AggregateEvent<Order>(ID);
