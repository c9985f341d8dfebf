using ALBELOR.ContextComponents.Shop.BC.CashRegister;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Payment
{
    /// <summary>
    /// Base of every payment: the order paid, the amount, the deposit part, the tip and fee, and the items paid.
    /// </summary>
    public abstract record PaymentInfo
        : ITransferObject
    {
        protected PaymentInfo(
            AggregateID<Order.Order> orderID,
            decimal amount,
            decimal deposit,
            PriceInfo tip,
            PriceInfo fee,
            AggregateID<OrderItem>[] orderItems,
            AggregateID<CashRegister.CashRegister> cashRegisterID
        )
        {
            OrderID = orderID;
            Amount = amount;
            Deposit = deposit;
            Tip = tip ?? PriceInfo.Zero;
            Fee = fee ?? PriceInfo.Zero;
            OrderItems = orderItems;
            CashRegisterID = cashRegisterID;
        }

        public AggregateID<Order.Order> OrderID { get; init; }

        /// <summary>
        /// The amount paid, tip and fee included.
        /// </summary>
        public decimal Amount { get; init; }

        /// <summary>
        /// The part of the amount paid as a deposit.
        /// </summary>
        public decimal Deposit { get; init; }

        /// <summary>
        /// A null tip is kept as PriceInfo.Zero, so readers need no null check.
        /// </summary>
        public PriceInfo Tip { get; init; }

        /// <summary>
        /// A null fee is kept as PriceInfo.Zero; a negative fee is a discount.
        /// </summary>
        public PriceInfo Fee { get; init; }

        /// <summary>
        /// The items this payment is for; null means the whole order.
        /// </summary>
        public AggregateID<OrderItem>[]? OrderItems { get; init; }

        /// <summary>
        /// The cash register the payment was taken at; default when none.
        /// </summary>
        public AggregateID<CashRegister.CashRegister> CashRegisterID { get; init; }

        public abstract PaymentMethod PaymentMethod { get; }
    }
}
