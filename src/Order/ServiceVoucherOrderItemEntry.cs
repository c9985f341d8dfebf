using ALBELOR.ES;
using ALBELOR.MQ;
using ALBELOR.ContextComponents.Shop.BC.Payment;

namespace ALBELOR.ContextComponents.Shop.BC.Order;

public class ServiceVoucherOrderItemEntry : OrderItemEntry
{
    /// <summary>
    /// Gets an order-item that was created by using a specific ticket.
    /// </summary>
    public AggregateID<OrderItem> ResultingTicket { get; internal set; }

    public ServiceVoucherOrderItemEntry(AggregateID<Order> orderID, OrderItem orderItem, DateTimeOffset submitted)
        : base(orderID, orderItem, submitted)
    {
    }

    internal void HandlePayment(ServiceVoucherPaymentInfo paymentInfo)
    {
        (OrderItem as IVoucherOrderItem)?.VoucherInfo.SetRedemption(paymentInfo.EffectivePaymentDate);

        // set resulting OrderItem
        ResultingTicket = paymentInfo.OrderItems.FirstOrDefault();
    }
}
