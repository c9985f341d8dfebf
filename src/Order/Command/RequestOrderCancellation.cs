/*
 * Public command aimed at one Order that carries a cancellation reason string, set once and
 * returned with the order ID by deconstruction.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using System.Diagnostics;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    public record RequestOrderCancellation : AggregateCommand<Order>
    {        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        readonly string _reason;

        public RequestOrderCancellation(ES.AggregateID<Order> ID, string Reason) : base(ID, null)
        {
            // Stored as given; nothing here rejects a null or empty reason.
            _reason = Reason;
        }

        public string Reason
        {
            get => _reason;
            init => _reason = value;
        }

        public void Deconstruct(out ES.AggregateID<Order> ID, out string Reason)
        {
            ID = this.ID;
            Reason = this.Reason;
        }
    }
}
