/*
 * Command record pairing an order's ID with replacement OrderInfo.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command;

public record ChangeOrderInfo(AggregateID<Order> ID, OrderInfo Order) : AggregateCommand<Order>( ID, null );
