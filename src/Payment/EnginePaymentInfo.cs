/*
 * Records a payment made through a payment engine. The shared fields go to PaymentInfo, which
 * keeps a null tip or fee as PaymentInfo.Zero, and the engine's handling type is stored here.
 * PaymentMethod is worked out from that type each time it is read.
 */
using ALBELOR.ContextComponents.Shop.BC.CashRegister;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Payment
{
    /// <summary>
    /// Payment handled by a payment engine, with the engine's method carried by PaymentHandlingType.
    /// </summary>
    public record EnginePaymentInfo
        : PaymentInfo
    {
        /// <summary>
        /// The tip, fee, items and cash register are optional, so a caller needs only the order,
        /// amount, handling type and deposit.
        /// </summary>
        public EnginePaymentInfo(
            AggregateID<Order.Order> orderID,
            decimal amount,
            EnginePaymentHandlingType paymentHandlingType,
            decimal deposit,
            PriceInfo tip = null,
            PriceInfo fee = null,
            AggregateID<OrderItem>[] orderItems = null,
            AggregateID<CashRegister.CashRegister> cashRegisterID = default
        )
            : base(orderID, amount, deposit, tip, fee, orderItems, cashRegisterID)
        {
            // This runs after the base constructor has set the shared fields.
            PaymentHandlingType = paymentHandlingType;
        }

        /// <summary>
        /// PaymentMethod is computed from this value on every read, so changing it with a
        /// with-expression also changes the reported method.
        /// </summary>
        public EnginePaymentHandlingType PaymentHandlingType { get; init; }

        /// <summary>
        /// AuthorizeNet counts as a credit card payment; any value not listed maps to PaymentMethod.None.
        /// </summary>
        public override PaymentMethod PaymentMethod => PaymentHandlingType switch
        {
            EnginePaymentHandlingType.AuthorizeNet => PaymentMethod.CreditCard,
            EnginePaymentHandlingType.CreditCard => PaymentMethod.CreditCard,
            EnginePaymentHandlingType.BankTransfer => PaymentMethod.BankTransfer,
            EnginePaymentHandlingType.ImmediateBankTransfer => PaymentMethod.ImmediateBanktransfer,
            EnginePaymentHandlingType.PayPal => PaymentMethod.PayPal,
            _ => PaymentMethod.None
        };
    }
}
