/*
 * Internal command aimed at one Order, carrying the IDs of the order items it covers plus a reason
 * text. Both values are set once and returned by properties and by a three-part deconstruction.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using System.Diagnostics;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    record CancelOrder : AggregateCommand<Order>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly ES.AggregateID<OrderItem>[] _orderItemIDs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly string _reason;

        public CancelOrder(ES.AggregateID<Order> ID, ES.AggregateID<OrderItem>[] OrderItemIDs, string Reason) : base(ID, null)
        {
            // Keeps the caller's array reference rather than a copy, so record equality compares
            // the array by reference and not by its contents.
            _orderItemIDs = OrderItemIDs;
            _reason = Reason;
        }

        public ES.AggregateID<OrderItem>[] OrderItemIDs
        {
            get => _orderItemIDs;
            init => _orderItemIDs = value;
        }

        public string Reason
        {
            get => _reason;
            init => _reason = value;
        }

        public void Deconstruct(out ES.AggregateID<Order> ID, out ES.AggregateID<OrderItem>[] OrderItemIDs, out string Reason)
        {
            ID = this.ID;
            OrderItemIDs = this.OrderItemIDs;
            Reason = this.Reason;
        }
    }
}
