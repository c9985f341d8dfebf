/*
 * Projection that keeps, for each submitted order, the current order info and order items along
 * with what changed since the last invoice; the invoice process manager reads it through the
 * indexer. Order events update the entries. An InvoiceIssued event marks the order's state as
 * invoiced, drops items cancelled since then and resets the change flags. History holds a current
 * value, the value at the last invoice and a changed flag, and both order and item entries build
 * on it.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice.Event;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Order.Event;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Invoice;

public class InvoicePMHelper : Projection<InvoicePMHelper>
{
    private readonly Dictionary<AggregateID<Order.Order>, OrderEntry> Orders = new();

    /// <summary>
    /// Returns null for an order never submitted. The event handlers below index the dictionary
    /// directly, which throws KeyNotFoundException for an unknown order.
    /// </summary>
    public OrderEntry this[AggregateID<Order.Order> id] => Orders.GetValueOrDefault(id);

    private void On(OrderSubmitted @event)
    {
        var orderEntry = new OrderEntry(@event.ID, @event.Order);

        // Add throws if the same order ID is submitted twice.
        Orders.Add(@event.ID, orderEntry);
        
        foreach (var orderItem in @event.OrderItems)
            orderEntry.AddOrderItem(new(orderItem));
    }
    
    private void On(OrderInfoChanged @event)
    {
        Orders[@event.ID].SetCurrentVersion(@event.Order);
    }

    private void On(OrderItemAdded @event)
    {
        Orders[@event.ID].AddOrderItem(new(@event.OrderItem));
    }
    
    private void On(OrderItemChanged @event)
    {
        Orders[@event.ID][@event.OrderItem.OrderItemID].SetCurrentVersion(@event.OrderItem);
    }
    
    private void On(OrderItemCancelled @event)
    {
        // A cancelled item stays in place with a null current value, which marks it as removed; it
        // is dropped only when the next invoice is issued. An unknown item ID is ignored.
        Orders[@event.ID][@event.OrderItemID]?.SetCurrentVersion(null);
    }

    private void On(InvoiceIssued @event)
    {
        // Only issuing resets state; a reversal alone leaves items flagged as changed or removed.
        // Invoices for unknown orders are ignored.
        Orders.GetValueOrDefault(@event.Invoice.OrderID)?.InvoiceCreated();
    }
    
    public class OrderEntry : History<OrderInfo>
    {
        private readonly Dictionary<AggregateID<OrderItem>, OrderItemEntry> OrderItems = new();

        public AggregateID<Order.Order> OrderID { get; }
        
        public OrderItemEntry this[AggregateID<OrderItem> id] => OrderItems.GetValueOrDefault(id);
        
        /// <summary>
        /// Excludes cancelled items, so an invoice built from this leaves them out.
        /// </summary>
        public IEnumerable<OrderItem> CurrentOrderItems => OrderItems.Values.Where(i => !i.RemovedSinceLastInvoice).Select(i => i.CurrentInfo);

        public IEnumerable<OrderItemEntry> AllOrderItems => OrderItems.Values;

        public OrderEntry(AggregateID<Order.Order> orderID, OrderInfo info) : base(info)
        {
            OrderID = orderID;
        }

        internal void AddOrderItem(OrderItemEntry item)
        {
            OrderItems.Add(item.OrderItemID, item);
        }

        internal override void InvoiceCreated()
        {
            base.InvoiceCreated();
            
            // Iterates over a snapshot because items are removed from the dictionary inside the
            // loop.
            foreach (var item in OrderItems.Values.ToArray())
            {
                if (item.RemovedSinceLastInvoice)
                    OrderItems.Remove(item.OrderItemID);
                else
                    item.InvoiceCreated();
            }
        }
    }

    public class History<T> where T: class
    {
        public T? PreviousInfo { get; protected set; }
        public T CurrentInfo { get; protected set; }
        public bool ChangedSinceLastInvoice { get; protected set; }
        
        public History(T item)
        {
            CurrentInfo = item;
            // A new entry counts as changed and, with PreviousInfo null, as new until an invoice
            // is issued.
            ChangedSinceLastInvoice = true;
        }

        /// <summary>
        /// PreviousInfo keeps the value at the last invoice: with v1 invoiced, changing to v2 and
        /// then to v3 leaves PreviousInfo at v1 and CurrentInfo at v3. Passing null records a
        /// removal.
        /// </summary>
        internal void SetCurrentVersion(T? item)
        {
            if (!ChangedSinceLastInvoice)
                PreviousInfo = CurrentInfo;
            CurrentInfo = item!;
            ChangedSinceLastInvoice = true;
        }

        internal virtual void InvoiceCreated()
        {
            PreviousInfo = CurrentInfo;
            ChangedSinceLastInvoice = false;
        }
    }
    
    public class OrderItemEntry : History<OrderItem>
    {
        public AggregateID<OrderItem> OrderItemID { get; }

        public bool NewSinceLastInvoice => PreviousInfo == null;
        public bool RemovedSinceLastInvoice => CurrentInfo == null;

        public OrderItemEntry(OrderItem item) : base(item)
        {
            OrderItemID = item.OrderItemID;
        }
    }
}
