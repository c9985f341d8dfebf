/*
 * Turns order and payment events into ChangeAccountBalance commands. Deposit order items become
 * Deposit debits, and withdrawal items become Withdrawal credits. Account-balance payments are
 * negated and become a credit or a debit depending on the sign. OrderSubmitted handles every item
 * of the order, while OrderItemAdded handles a single item.
 */
using ALBELOR.ContextComponents.Shop.BC.Account.Command;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Order.Event;
using ALBELOR.ES;
using System.Collections.Generic;

namespace ALBELOR.ContextComponents.Shop.BC.Account
{
    internal class AccountPM : ProjectionBasedProcessManager
    {
        #region On { Order events }

        public IEnumerable<IAggregateCommand> On(OrderSubmitted @event)
        {
            foreach( var item in @event.OrderItems )
                foreach( var cmd in HandleOrderItem(item) )
                    yield return cmd;
        }

        public IEnumerable<IAggregateCommand> On(OrderItemAdded @event)
            => HandleOrderItem(@event.OrderItem);

        /// <summary>
        /// The two type checks are independent. An item of neither type yields no command.
        /// </summary>
        IEnumerable<IAggregateCommand> HandleOrderItem(OrderItem item)
        {
            if( item is AccountDepositOrderItem deposit )
                yield return MakeDepositCommand(deposit);

            if( item is AccountWithdrawalOrderItem withdrawal )
                yield return MakeWithdrawalCommand(withdrawal);
        }

        ChangeAccountBalance MakeDepositCommand(AccountDepositOrderItem deposit)
        {
            // The gross amount is passed unchanged. Account then rejects it if it is zero or
            // negative.
            return new ChangeAccountBalance(deposit.AccountID,
                new DebitInfo(DebitType.Deposit, deposit.ValueInfo.Amount.GrossAmount, null));
        }

        ChangeAccountBalance MakeWithdrawalCommand(AccountWithdrawalOrderItem withdrawal)
        {
            return new ChangeAccountBalance(withdrawal.AccountID,
                new CreditInfo(CreditType.Withdrawal, withdrawal.ValueInfo.Amount.GrossAmount, null));
        }

        #endregion

        #region On { Payment events }

        public IEnumerable<IAggregateCommand> On(ALBELOR.ContextComponents.Shop.BC.Payment.Event.PaymentRegistered @event)
        {
            if( @event.Payment is Payment.AccountBalancePaymentInfo accountPayment )
            {
                // Negation gives the change its sign. A payment of 30 gives -30, which becomes an
                // InvoicePayment credit. A payment of -30 gives +30, which becomes an
                // OrderCancellation debit. A zero payment yields nothing.
                var valueChange = -@event.Payment.Amount;

                if( valueChange > 0 ) // refund
                    yield return new ChangeAccountBalance(accountPayment.AccountID,
                        new DebitInfo(DebitType.OrderCancellation, valueChange, null));

                if( valueChange < 0 )
                    yield return new ChangeAccountBalance(accountPayment.AccountID,
                        new CreditInfo(CreditType.InvoicePayment, valueChange, null));
            }
        }

        #endregion
    }
}
