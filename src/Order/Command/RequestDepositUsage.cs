/*
 * Public command aimed at one Order that carries a DepositUsageInfo value, set once and read
 * through a property or a two-part deconstruction.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using System.Diagnostics;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    public record RequestDepositUsage : AggregateCommand<Order>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly DepositUsageInfo _deposit;

        /// <summary>
        /// The base receives null as its second argument, as it does in every other command here.
        /// </summary>
        public RequestDepositUsage(ES.AggregateID<Order> ID, DepositUsageInfo Deposit) : base(ID, null)
        {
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
