/*
 * Command record naming an order and one OrderItem to add, plus a code length and a
 * VoucherCodeProvider.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command;

public record AddOrderItem(
      AggregateID<Order> ID,
      OrderItem OrderItem,
      int CodeLength,
      VoucherCodeProvider CodeProvider )
   : AggregateCommand<Order>( ID, null );
