using ALBELOR.ContextComponents.Shop.BC.CashRegister;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Payment
{
    /// <summary>
    /// Payment with a money voucher, identified by its code; the amount is taken from the voucher's value.
    /// </summary>
    public record VoucherPaymentInfo
        : PaymentInfo
    {
        public VoucherPaymentInfo(
            AggregateID<Order.Order> orderID,
            decimal amount,
            string voucherCode,
            decimal deposit,
            PriceInfo tip = null,
            PriceInfo fee = null,
            AggregateID<OrderItem>[] orderItems = null,
            AggregateID<CashRegister.CashRegister> cashRegisterID = default
        )
            : base(orderID, amount, deposit, tip, fee, orderItems, cashRegisterID)
        {
            VoucherCode = voucherCode;
        }

        /// <summary>
        /// The code of the money voucher order item paid with.
        /// </summary>
        public string VoucherCode { get; init; }

        public override PaymentMethod PaymentMethod => PaymentMethod.MoneyVoucher;
    }
}
