/*
 * Records a cash payment against an order. The order, amount, deposit, optional tip, fee, item
 * list and register are passed to the base payment record, and this record adds the cash handed
 * over and the change returned.
 */
using ALBELOR.ContextComponents.Shop.BC.CashRegister;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Payment
{
    public record CashPaymentInfo
        : PaymentInfo
    {
        /// <summary>
        /// CashGiven and Change are stored exactly as passed, and nothing here checks them against
        /// amount.
        /// </summary>
        public CashPaymentInfo(
            AggregateID<Order.Order> orderID,
            decimal amount,
            decimal cashGiven,
            decimal change,
            decimal deposit,
            PriceInfo tip = null,
            PriceInfo fee = null,
            AggregateID<OrderItem>[] orderItems = null,
            AggregateID<CashRegister.CashRegister> cashRegisterID = default
        )
            : base(orderID, amount, deposit, tip, fee, orderItems, cashRegisterID)
        {
            CashGiven = cashGiven;
            Change = change;
        }

        public decimal CashGiven { get; init; }

        public decimal Change { get; init; }

        public override PaymentMethod PaymentMethod => PaymentMethod.Cash;
    }
}
