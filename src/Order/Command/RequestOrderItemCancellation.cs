/*
 * Public command aimed at one Order that names one order item. It imports the ES namespace, so
 * AggregateID appears unqualified here, unlike the ES.-prefixed files.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;
using System.Diagnostics;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    public record RequestOrderItemCancellation : AggregateCommand<Order>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly AggregateID<OrderItem> _orderItemID;

        public RequestOrderItemCancellation(AggregateID<Order> ID, AggregateID<OrderItem> OrderItemID) : base(ID, null)
        {
            _orderItemID = OrderItemID;
        }

        public AggregateID<OrderItem> OrderItemID
        {
            get => _orderItemID;
            init => _orderItemID = value;
        }

        /// <summary>
        /// Returns the order ID first and the item ID second, matching the constructor's parameter
        /// order.
        /// </summary>
        public void Deconstruct(out AggregateID<Order> ID, out AggregateID<OrderItem> OrderItemID)
        {
            ID = this.ID;
            OrderItemID = this.OrderItemID;
        }
    }
}
