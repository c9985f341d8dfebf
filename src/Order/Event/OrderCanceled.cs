using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// <see cref="Client"/> cancelled an <see cref="Event.Order"/>.
/// </summary>
public record OrderCanceled(AggregateID<Order> ID, AggregateID<OrderItem>[] OrderItemIDs, string Reason) : AggregateEvent<Order>(ID);
