/*
 * Public command aimed at one Order aggregate, carrying the identifier of a deposit usage. The
 * identifier is fixed at construction or set through an init accessor, and it can be read back by
 * deconstruction.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using System.Diagnostics;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    public record CancelDepositUsage : AggregateCommand<Order>
    {
        /// <summary>
        /// Hidden from the debugger so that only the property shows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly ES.AggregateID<decimal> _depositUsageID;

        public CancelDepositUsage(ES.AggregateID<Order> ID, ES.AggregateID<decimal> DepositUsageID) : base(ID, null)
        {
            _depositUsageID = DepositUsageID;
        }

        public ES.AggregateID<decimal> DepositUsageID
        {
            get => _depositUsageID;
            init => _depositUsageID = value;
        }

        public void Deconstruct(out ES.AggregateID<Order> ID, out ES.AggregateID<decimal> DepositUsageID)
        {
            ID = this.ID;
            DepositUsageID = this.DepositUsageID;
        }
    }
}
