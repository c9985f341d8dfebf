using ALBELOR.ContextComponents.Shop.BC.CashRegister;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Payment
{
    /// <summary>
    /// Payment from the balance of an account; a registered one is booked against that account.
    /// </summary>
    public record AccountBalancePaymentInfo
        : PaymentInfo
    {
        public AccountBalancePaymentInfo(
            AggregateID<Order.Order> orderID,
            decimal amount,
            AggregateID<Account.Account> accountID,
            decimal deposit,
            PriceInfo tip = null,
            PriceInfo fee = null,
            AggregateID<OrderItem>[] orderItems = null,
            AggregateID<CashRegister.CashRegister> cashRegisterID = default
        )
            : base(orderID, amount, deposit, tip, fee, orderItems, cashRegisterID)
        {
            AccountID = accountID;
        }

        /// <summary>
        /// The account whose balance pays.
        /// </summary>
        public AggregateID<Account.Account> AccountID { get; init; }

        public override PaymentMethod PaymentMethod => PaymentMethod.Account;
    }
}
