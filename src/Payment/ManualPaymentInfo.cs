/*
 * Records a payment tagged with a manual handling type and the date the payment took effect. The
 * shared order payment data is passed to the base record. The reported payment method is not
 * stored but derived from the handling type each time it is read.
 */
using System;
using ALBELOR.ContextComponents.Shop.BC.CashRegister;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Payment
{
    public record ManualPaymentInfo
        : PaymentInfo
    {
        public ManualPaymentInfo(
            AggregateID<Order.Order> orderID,
            decimal amount,
            ManualPaymentHandlingType paymentHandlingType,
            DateOnly effectivePaymentDate,
            decimal deposit,
            PriceInfo tip = null,
            PriceInfo fee = null,
            AggregateID<OrderItem>[] orderItems = null,
            AggregateID<CashRegister.CashRegister> cashRegisterID = default
        )
            : base(orderID, amount, deposit, tip, fee, orderItems, cashRegisterID)
        {
            PaymentHandlingType = paymentHandlingType;
            EffectivePaymentDate = effectivePaymentDate;
        }

        public ManualPaymentHandlingType PaymentHandlingType { get; init; }

        /// <summary>
        /// Stored as passed; DateOnly carries no time of day, so only the calendar day is kept.
        /// </summary>
        public DateOnly EffectivePaymentDate { get; init; }

        /// <summary>
        /// Only four handling types map to a method. Any other value, including ManualCash, yields
        /// None, so a manual cash entry reports no payment method.
        /// </summary>
        public override PaymentMethod PaymentMethod => PaymentHandlingType switch
        {
            ManualPaymentHandlingType.ManualEC => PaymentMethod.EC,
            ManualPaymentHandlingType.ManualCreditCard => PaymentMethod.CreditCard,
            ManualPaymentHandlingType.ManualBankTransfer => PaymentMethod.BankTransfer,
            ManualPaymentHandlingType.ManualPayPal => PaymentMethod.PayPal,
            _ => PaymentMethod.None
        };
    }
}
