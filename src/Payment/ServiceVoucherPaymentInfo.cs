using System;
using ALBELOR.ContextComponents.Shop.BC.CashRegister;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Payment
{
    /// <summary>
    /// Redemption of a service voucher for an order item; the first of OrderItems is the item it pays for.
    /// </summary>
    public record ServiceVoucherPaymentInfo
        : PaymentInfo
    {
        public ServiceVoucherPaymentInfo(
            AggregateID<Order.Order> orderID,
            decimal amount,
            string voucherCode,
            DateOnly effectivePaymentDate,
            decimal deposit,
            PriceInfo tip = null,
            PriceInfo fee = null,
            AggregateID<OrderItem>[] orderItems = null,
            AggregateID<CashRegister.CashRegister> cashRegisterID = default
        )
            : base(orderID, amount, deposit, tip, fee, orderItems, cashRegisterID)
        {
            VoucherCode = voucherCode;
            EffectivePaymentDate = effectivePaymentDate;
        }

        /// <summary>
        /// The code of the service voucher order item redeemed.
        /// </summary>
        public string VoucherCode { get; init; }

        /// <summary>
        /// The day the voucher was redeemed; it becomes the voucher's redemption date.
        /// </summary>
        public DateOnly EffectivePaymentDate { get; init; }

        public override PaymentMethod PaymentMethod => PaymentMethod.ServiceVoucher;
    }
}
