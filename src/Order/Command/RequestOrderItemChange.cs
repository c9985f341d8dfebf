/*
 * Command record with the same fields as ChangeOrderItem, but public.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command;

public record RequestOrderItemChange(AggregateID<Order> ID, OrderItem OrderItem) : AggregateCommand<Order>( ID, null ) {
}
