/*
 * Internal command aimed at one Order that names a single order item within it. The item ID is set
 * by the constructor or an init accessor and is returned by deconstruction alongside the order ID.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using System.Diagnostics;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    record CancelOrderItem : AggregateCommand<Order>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly ES.AggregateID<OrderItem> _orderItemID;

        public CancelOrderItem(ES.AggregateID<Order> ID, ES.AggregateID<OrderItem> OrderItemID) : base(ID, null)
        {
            _orderItemID = OrderItemID;
        }

        public ES.AggregateID<OrderItem> OrderItemID
        {
            get => _orderItemID;
            init => _orderItemID = value;
        }

        /// <summary>
        /// Lets callers write var (orderId, itemId) = command.
        /// </summary>
        public void Deconstruct(out ES.AggregateID<Order> ID, out ES.AggregateID<OrderItem> OrderItemID)
        {
            ID = this.ID;
            OrderItemID = this.OrderItemID;
        }
    }
}
