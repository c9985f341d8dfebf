using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// <see cref="Client"/> has changed an <see cref="OrderItem"/> of an <see cref="Event.Order"/>.
/// </summary>
public record OrderItemChanged(AggregateID<Order> ID, OrderItem OrderItem) : AggregateEvent<Order>(ID);
