/*
 * Command record carrying a whole order at once: its OrderInfo, an OrderItem array, a code length
 * and a VoucherCodeProvider.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command;

public record SubmitOrder(
      AggregateID<Order> ID,
      OrderInfo Order,
      OrderItem[] OrderItems,
      int CodeLength,
      VoucherCodeProvider CodeProvider )
   : AggregateCommand<Order>( ID, null );
