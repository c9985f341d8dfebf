/*
 * Internal command aimed at one Order that carries a DepositUsageInfo. It has the same shape as
 * the public RequestDepositUsage but is visible only inside its assembly.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using System.Diagnostics;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    record UseDepositAmount : AggregateCommand<Order>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly DepositUsageInfo _deposit;

        public UseDepositAmount(ES.AggregateID<Order> ID, DepositUsageInfo Deposit) : base(ID, null)
        {
            // Stored as passed, with no null check.
            _deposit = Deposit;
        }

        public DepositUsageInfo Deposit
        {
            get => _deposit;
            init => _deposit = value;
        }

        public void Deconstruct(out ES.AggregateID<Order> ID, out DepositUsageInfo Deposit)
        {
            ID = this.ID;
            Deposit = this.Deposit;
        }
    }
}
