using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// <see cref="Client"/> has added an <see cref="OrderItem"/> to an <see cref="Event.Order"/>.
/// </summary>
public record OrderItemAdded(AggregateID<Order> ID, OrderItem OrderItem) : AggregateEvent<Order>(ID);
