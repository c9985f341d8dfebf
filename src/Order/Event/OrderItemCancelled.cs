using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// <see cref="Client"/> has cancelled an <see cref="OrderItem"/> of an <see cref="Event.Order"/>.
/// </summary>
public record OrderItemCancelled(AggregateID<Order> ID, AggregateID<OrderItem> OrderItemID) : AggregateEvent<Order>(ID);
