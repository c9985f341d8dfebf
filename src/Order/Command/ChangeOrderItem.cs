/*
 * Command record carrying an order ID and an OrderItem, with default internal access.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command;

record ChangeOrderItem(AggregateID<Order> ID, OrderItem OrderItem) : AggregateCommand<Order>( ID, null );
