/*
 * Public command aimed at one Order that names one order item. The item ID is fixed at
 * construction or replaced in an initializer or a with-expression.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;
using System.Diagnostics;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    public record PrintOrderItem : AggregateCommand<Order>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly AggregateID<OrderItem> _orderItemID;

        public PrintOrderItem(AggregateID<Order> ID, AggregateID<OrderItem> OrderItemID) : base(ID, null)
        {
            _orderItemID = OrderItemID;
        }

        public AggregateID<OrderItem> OrderItemID
        {
            get => _orderItemID;
            // Assigning a readonly field is allowed here because init runs only during object
            // initialization.
            init => _orderItemID = value;
        }

        public void Deconstruct(out AggregateID<Order> ID, out AggregateID<OrderItem> OrderItemID)
        {
            ID = this.ID;
            OrderItemID = this.OrderItemID;
        }
    }
}
