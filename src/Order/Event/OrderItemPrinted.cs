/*
 * Event record naming an order and one of its items by AggregateID.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

public record OrderItemPrinted(AggregateID<Order> ID, AggregateID<OrderItem> OrderItemID) : AggregateEvent<Order>( ID );
