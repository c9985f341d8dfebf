#nullable enable

using System.Collections;
using ALBELOR.ES;
using ALBELOR.Sys;
using ALBELOR.ContextComponents.Shop.BC.Order.Event;
using ALBELOR.ContextComponents.Shop.BC.Payment;

using ALBELOR.ContextComponents.UserManagement.BC;
using PaymentEvent = ALBELOR.ContextComponents.Shop.BC.Payment.Event;

using PaymentState = ALBELOR.ContextComponents.Shop.BC.Payment.PaymentState;

namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// Event-driven index of orders, their items, comments, voucher codes and service-voucher links;
/// all lookups are kept in step by AddOrderItem and RemoveOrderItem.
/// </summary>
public class OrderProjection : Projection<OrderProjection>, IEnumerable<OrderEntry>
{
    public OrderProjection(PaymentProjection payments) => Payments = payments; 

	/// <summary>Access the Order-Management of an Order given its OrderID.</summary>
	/// <param name="id">The OrderID of the Order.</param>
	/// <returns>An OrderEntry if the OrderID could be found; <c>null</c> otherwise.</returns>
	public OrderEntry? this[AggregateID<Order> id] => Dict.GetValueOrDefault(id);

    /// <summary>Access an order-item given its OrderItemID.</summary>
    /// <param name="id">The OrderItemID.</param>
    /// <returns>An OrderItemEntry if the OrderItemID could be found; <c>null</c> otherwise.</returns>
    public OrderItemEntry? this[AggregateID<OrderItem> id] => OrderItems.GetValueOrDefault(id);
    
    /// <summary>Access all order-items given the date.</summary>
    /// <param name="date">The date where the order-items were submitted.</param>
    /// <returns>Returns submited OrderItemEntrys.</returns>
    public IEnumerable<OrderItemEntry> this[DateOnly date] => OrderItemsForDay.GetValueOrDefault(date)?.Select(s => OrderItems[s]) ?? Enumerable.Empty<OrderItemEntry>();

    /// <summary>
    /// Newest comment first; an order without comments yields an empty sequence.
    /// </summary>
    public IEnumerable<Comment> GetOrderedCommentsByID(AggregateID<Order> id) => Comments.GetValueOrDefault(id)?.OrderByDescending(o => o.DateTime) ?? Enumerable.Empty<Comment>();

    IEnumerator<OrderEntry> IEnumerable<OrderEntry>.GetEnumerator() => Dict.Values.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => Dict.Values.GetEnumerator();
    public int Count => Dict.Count;
    

    /// <summary>Access an order-item given its voucher-code.</summary>
    /// <param name="code">The voucher-code.</param>
    /// <param name="additionalConditions">
    /// Optional additional conditions that need to be met for the OrderItem.
    /// The function will only return OrderItems with voucher-code 'Code' and the matching condition.
    /// </param>
    /// <returns>
    /// An OrderItemEntry if the voucher could be found (and fullfilled the additional conditions); <c>null</c> otherwise.
    /// </returns>
    public OrderItemEntry? GetOrderItemByVoucherCode(string code, Func<OrderItem, bool>? additionalConditions = null)
    {
        if (code is null) return null;
        // An unknown code gives the default ID, which then finds no item and returns null.
        AggregateID<OrderItem> id = Codes.GetValueOrDefault(code);
        var entry = OrderItems.GetValueOrDefault(id);
        // Without a condition any matching item is returned.
        if (entry is not null && (additionalConditions?.Invoke(entry.OrderItem) ?? true)) return entry;

        return null;
    }

    /// <summary>Access a service voucher given its submitted order-item id.</summary>
    /// <param name="orderItemID">The <c>ID</c> of a submitted order-item.</param>
    /// <returns>A service-voucher whose ticket references the given order-item; <c>null</c> non such voucher exists.</returns>
    public ServiceVoucherOrderItemEntry? GetServiceVoucherByUsedTicket(AggregateID<OrderItem> orderItemID)
    {
        // An unknown item gives the default ID, so the lookup yields null.
        AggregateID<OrderItem> voucherID = OrderItemToServiceVoucherOrderItem.GetValueOrDefault(orderItemID);
        return OrderItems.GetValueOrDefault(voucherID) as ServiceVoucherOrderItemEntry;
    }

    #region Event-Handling

    void On(OrderSubmitted @event)
    {
        // The same converted timestamp is used for the order and all its items, so they share one
        // submission day.
        DateTimeOffset timestamp = @event.Timestamp.ToTimeZone();
        var order = new OrderEntry(@event.ID, @event.Order, timestamp, Payments);
        Dict.Add(@event.ID, order);
        
        foreach (OrderItem orderItem in @event.OrderItems)
        {
            // Service vouchers get their own entry type so payments can record their redemption.
            OrderItemEntry entry = orderItem switch
            {
                IServiceVoucherOrderItem _ => new ServiceVoucherOrderItemEntry(@event.ID, orderItem, timestamp),
                _ => new OrderItemEntry(@event.ID, orderItem, timestamp)
            };
            AddOrderItem(entry);
        }
    }
    void On(OrderInfoChanged @event)
    {
        SetOrderEditedDate(@event);
        // Edited date is set before the indexer, which throws for an unknown order.
        Dict[@event.ID].Order = @event.Order;
    }
    void On(OrderItemAdded @event)
    {
        OrderItem orderItem = @event.OrderItem;
        SetOrderEditedDate(@event);
        OrderItemEntry entry = orderItem switch
        {
            IServiceVoucherOrderItem _ => new ServiceVoucherOrderItemEntry(@event.ID, orderItem, @event.Timestamp.ToTimeZone()),
            _ => new OrderItemEntry(@event.ID, orderItem, @event.Timestamp.ToTimeZone()),
        };
        AddOrderItem(entry);
    }
    void On(OrderItemChanged @event)
    {
        SetOrderEditedDate(@event);
        Dict[@event.ID].ChangeOrderItem(@event.OrderItem.OrderItemID, @event.OrderItem);
    }
    void On(OrderItemCancelled @event)
    {
        SetOrderEditedDate(@event);
        // The cancellation day is taken in local time and passed on for the order's own
        // bookkeeping.
        RemoveOrderItem(@event.ID, @event.OrderItemID, @event.Timestamp.ToTimeZoneLocal().Date);
    }
    void On(OrderCommentSubmitted @event)
    {
        // The comment list is created on the first comment of an order.
        if (!Comments.TryGetValue(@event.ID, out var comments))
            Comments.Add(@event.ID, comments = new());
        comments.Add(@event.Comment);
    }
    void On(OrderItemPrinted @event)
    {
        // Throws if the item was already cancelled and removed.
        var orderItem = OrderItems[@event.OrderItemID];
        orderItem.IsPrinted = true;
        orderItem.LastPrinted = @event.Timestamp.ToTimeZoneDate();
    }
    void On(DepositAmountUsed @event)
    {
        // Add throws if the same deposit usage ID arrives twice.
        Dict[@event.ID]._UsedDeposits.Add(@event.Deposit.ID, @event.Deposit);
    }  
    void On(DepositUsageCancelled @event)
    {
        Dict[@event.ID]._UsedDeposits.Remove(@event.DepositUsageID);
    }
    void On(OrderCanceled @event)
    {
        SetOrderEditedDate(@event);
        Dict[@event.ID].CancelOrder(@event.OrderItemIDs, @event.Reason, @event.Timestamp.ToTimeZoneLocal().Date);
    }
    void On(CanceledOrderRestored @event)
    {
        SetOrderEditedDate(@event);
        Dict[@event.ID].RestoreOrder();
    }

    #region Payment-Events
    
    void On(PaymentEvent.PaymentRegistered @event)
    {
        // Service-voucher payments only redeem the voucher and record the link; they never change
        // PaidAmount.
        if (@event.Payment is ServiceVoucherPaymentInfo svpi)
        {
            (GetOrderItemByVoucherCode(svpi.VoucherCode) as ServiceVoucherOrderItemEntry)?.HandlePayment(svpi);
            // Throws if the voucher code is not known, and the Add below throws if the ticket is
            // already linked.
            AggregateID<OrderItem> voucherItemID = Codes[svpi.VoucherCode];
            OrderItemToServiceVoucherOrderItem.Add(svpi.OrderItems.First(), voucherItemID);
            return;
        }

        AddPayment(@event.ID, PaymentState.Succeeded);
    }
    void On(PaymentEvent.PaymentStateSet @event) => AddPayment(@event.ID, @event.State);

    /// <summary>
    /// Only succeeded payments for a known order count; other states are ignored.
    /// </summary>
    private void AddPayment(AggregateID<ALBELOR.ContextComponents.Shop.BC.Payment.Payment> paymentID, PaymentState paymentState)
    {
        if (paymentState == PaymentState.Succeeded
            && Payments[paymentID] is { } paymentEntry
            && paymentEntry.PaymentInfo is { } paymentInfo
            && Dict.TryGetValue(paymentInfo.OrderID, out OrderEntry orderEntry))
        {
            // A payment without explicit items applies to every item of the order.
            AggregateID<OrderItem>[] orderItems = paymentInfo.OrderItems ?? orderEntry.OrderItems.Select(s => s.OrderItem.OrderItemID).ToArray();

            // A single-item payment is added as an amount; several items are marked paid only when
            // the order reports them fully paid.
            if (orderItems.Length is 1
                && OrderItems.TryGetValue(orderItems.First(), out var orderItem))
            {
                // subtract the additional cost of a ticket (mostly used for post-booking)
                var paid = orderItem.PaidAmount + paymentInfo.Amount - paymentEntry.AdditionalCost.GrossAmount;
                // Capped at the item total, e.g. total 50, paid 40, payment 30 and extra cost 5
                // gives 65, stored as 50.
                orderItem.PaidAmount = Math.Min(paid, orderItem.TotalAmount);
            }
            else
            {
                foreach (AggregateID<OrderItem> item in orderItems)
                {
                    if (orderEntry.IsPaidFully(item) && OrderItems.TryGetValue(item, out var entry))
                        entry.PaidAmount = entry.TotalAmount;
                }
            }
        }
    }
    #endregion

    #endregion
    
    #region Utilities

    /// <summary>
    /// Registers an item in the order, the ID index, the per-day index and the code index; Add
    /// throws on a duplicate ID or code.
    /// </summary>
    private void AddOrderItem(OrderItemEntry entry)
    {
        // key is the OrderItemID
        // value is the OrderItemEntry which contains the OrderID (and the submitted Date of the OrderItem)

        OrderItem orderItem = entry.OrderItem;
        AggregateID<OrderItem> orderItemID = orderItem.OrderItemID;
		Dict[entry.OrderID].AddOrderItem(orderItemID, entry);
        // Uses the clock time of the converted timestamp, so the day matches the submission time
        // zone.
        DateOnly dateOnly = DateOnly.FromDateTime(entry.Submitted.DateTime);
        OrderItems.Add(orderItemID, entry);
        if (!OrderItemsForDay.TryGetValue(dateOnly, out var items)) 
            OrderItemsForDay.Add(dateOnly, items = new());
        items.Add(orderItemID);

        if (orderItem is IVoucherOrderItem voucherItem) 
            Codes.Add(voucherItem.VoucherInfo.Code.Code, orderItemID);
        // An item that is both kinds adds two codes; equal codes make Add throw.
        if (orderItem is ICodeOrderItem codeItem)
            Codes.Add(codeItem.Code.Code, orderItemID);
    }
    private void RemoveOrderItem(AggregateID<Order> orderID, AggregateID<OrderItem> orderItemID, DateOnly dateOfRemoval)
    {
        OrderItemEntry entry = OrderItems[orderItemID];

        // For items without a code the empty string is removed, which no registered code matches.
        var code = string.Empty;
        if (entry.OrderItem is IVoucherOrderItem voucherItem)
            code = voucherItem.VoucherInfo.Code.Code;
        if (entry.OrderItem is ICodeOrderItem codeItem)
            code = codeItem.Code.Code;

        // For an item with both kinds only the ICodeOrderItem code is removed.
        Codes.Remove(code);

        OrderItemToServiceVoucherOrderItem.Remove(orderItemID);

        // The per-day index is cleared only when the order reports that it removed the item.
        if (Dict[orderID].RemoveOrderItem(orderItemID, dateOfRemoval, out var removedEntry))
        {
            DateOnly dateOnly = DateOnly.FromDateTime(removedEntry.Submitted.DateTime);
            OrderItemsForDay[dateOnly].Remove(orderItemID);
        }

        // Removed last, because the lookup at the start needs the entry.
        OrderItems.Remove(orderItemID);
    }
    private void SetOrderEditedDate(AggregateEvent<Order> @event) => Dict[@event.ID].Edited = @event.Timestamp.ToTimeZone();

    #endregion

    #region Fields
    
    private readonly Dictionary<AggregateID<Order>, OrderEntry> Dict = new();
    private readonly PaymentProjection Payments;
    private readonly Dictionary<AggregateID<Order>, List<Comment>> Comments = new();
    private readonly Dictionary<DateOnly, HashSet<AggregateID<OrderItem>>> OrderItemsForDay = new();
    private readonly Dictionary<AggregateID<OrderItem>, OrderItemEntry> OrderItems = new();
    // a code can be code for an OrderItem or a 'VoucherInfo' for an OrderItem -> assert uniqueness of key!
    private readonly Dictionary<string, AggregateID<OrderItem>> Codes = new(Comparer);
    // a service voucher references its ticket by code, so it is hard to track whether a ticket was used for a service voucher
    // -> services are booked at an Order -> keep track of resulting OrderItem-IDs of service vouchers
    private readonly Dictionary<AggregateID<OrderItem>, AggregateID<OrderItem>> OrderItemToServiceVoucherOrderItem = new();

    /// <summary>
    /// Declared after Codes but initialised before instance fields, as static initialisers run
    /// first.
    /// </summary>
    private static readonly StringComparer Comparer = StringComparer.OrdinalIgnoreCase;

    #endregion
}
