/*
 * Builds in-memory lookups of payments and money vouchers from order and payment events. Order
 * events add, replace, remove, cancel and restore money voucher order items, tracked both per
 * voucher code and per order. Payment events create payment entries indexed by payment ID and by
 * order, which later events fill with reference number, state, card details and remark. A
 * registered voucher payment is attached to its voucher entry, so the voucher's used and remaining
 * value follow from its payments. Later payment events look up the entry by ID, so a payment must
 * be requested or registered first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Payment.Event;
using ALBELOR.ES;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Payment;

public class PaymentProjection : Projection<PaymentProjection>, IEnumerable<PaymentProjection.PaymentEntry>
{
    /// <summary>
    /// Keyed by voucher code, ignoring case as the order projection does; one entry per money
    /// voucher order item, shared by code lookups and cancellation.
    /// </summary>
    private readonly Dictionary<string, VoucherPaymentEntry> Vouchers = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Per order, one entry per money voucher order item, so cancelling or restoring an order can
    /// find its vouchers by order item ID.
    /// </summary>
    private readonly Dictionary<AggregateID<Order.Order>, List<MoneyVoucherEntry>> MoneyVouchers = new();
    /// <summary>
    /// Holds only the first payment that claimed each reference number.
    /// </summary>
    private readonly Dictionary<string, PaymentEntry> ReferenceNumbers = new();
    /// <summary>
    /// Each order's payments, kept in the order they were added.
    /// </summary>
    private readonly Dictionary<AggregateID<Order.Order>, List<PaymentEntry>> OrderDict = new();
    private readonly Dictionary<AggregateID<Payment>, PaymentEntry> Dict = new();

    /// <summary>
    /// Raised on registration and on each state event that sets Succeeded, so one payment can raise
    /// it more than once.
    /// </summary>
    public event PaymentSuccessfulEventHandler? PaymentSuccessful;

    public VoucherPaymentEntry? GetVoucherEntry(string? code)
    {
        // Null or empty codes return null without a lookup, and canceled vouchers are hidden as if
        // unknown.
        if (string.IsNullOrEmpty(code)) return null;

        var voucherEntry = Vouchers.GetValueOrDefault(code);
        if (voucherEntry is {IsCanceled: true}) return null;

        return voucherEntry;
    }

    public PaymentEntry? this[string referenceNumber] =>
        ReferenceNumbers.GetValueOrDefault(referenceNumber);

    /// <summary>
    /// Returns a copy of the order's list, and an empty array for an order with no payments.
    /// </summary>
    public PaymentEntry[] this[AggregateID<Order.Order> id] =>
        OrderDict.GetValueOrDefault(id)?.ToArray() ?? Array.Empty<PaymentEntry>();

    public PaymentEntry? this[AggregateID<Payment> id] =>
        Dict.GetValueOrDefault(id);

    IEnumerator<PaymentEntry> IEnumerable<PaymentEntry>.GetEnumerator() => Dict.Values.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Dict.Values.GetEnumerator();

    public int Count => Dict.Count;


    private void On(Order.Event.OrderSubmitted @event)
    {
        foreach (var orderItem in @event.OrderItems)
            AddMoneyVoucher(@event.ID, orderItem);
    }

    private void On(Order.Event.OrderItemAdded @event) =>
        AddMoneyVoucher(@event.ID, @event.OrderItem);

    /// <summary>
    /// Deleting first and adding again replaces the voucher; adding alone would throw, because the
    /// code is already a key in Vouchers. The rebuilt entry keeps the payments made with the
    /// voucher and starts not canceled.
    /// </summary>
    private void On(Order.Event.OrderItemChanged @event)
    {
        // Payments are copied before the delete below drops the old entry that holds them; if the
        // code changes from A to B, B receives A's payments.
        var payments = GetMoneyVoucherEntry(@event.ID, @event.OrderItem.OrderItemID) is { } old
            ? Vouchers[old.OrderItem.VoucherInfo.Code.Code].Payments.ToArray() : Array.Empty<PaymentEntry>();
        DeleteMoneyVoucher(@event.ID, @event.OrderItem.OrderItemID);
        AddMoneyVoucher(@event.ID, @event.OrderItem);
        // If the changed item is no longer a money voucher, the copied payments are not attached
        // anywhere.
        if (@event.OrderItem is MoneyVoucherOrderItem item)
            foreach (var payment in payments) Vouchers[item.VoucherInfo.Code.Code].Add(payment);
    }

    private void On(Order.Event.OrderItemCancelled @event) =>
        DeleteMoneyVoucher(@event.ID, @event.OrderItemID);

    private void On(Order.Event.OrderCanceled @event)
    {
        foreach (var orderItemID in @event.OrderItemIDs)
            if (GetMoneyVoucherEntry(@event.ID, orderItemID) is { } entry)
                ChangeCancelState(entry, true);
    }

    private void On(Order.Event.CanceledOrderRestored @event)
    {
        // Only canceled entries are flipped back; an order without voucher items yields an empty
        // sequence.
        foreach (var entry in MoneyVouchers.GetValueOrDefault(@event.ID)?.Where(w => w.IsCanceled) ?? Array.Empty<MoneyVoucherEntry>())
            ChangeCancelState(entry, false);
    }

    private void On(PaymentRequested @event) =>
        AddPayment(@event.ID, @event.Payment, @event.Timestamp);

    private void On(PaymentRegistered @event)
    {
        var entry = AddPayment(@event.ID, @event.Payment, @event.Timestamp);
        // Registered payments succeed at once, whereas a requested payment's State stays at its
        // default until a state event arrives.
        entry.State = PaymentState.Succeeded;
        if (@event.Payment is VoucherPaymentInfo info)
            Vouchers[info.VoucherCode].Add(entry);

        PaymentSuccessful?.Invoke(entry);
    }

    private void On(PaymentReferenceNumberSet @event)
    {
        // A reference number that is already taken keeps its first payment, and this payment's
        // ReferenceNumber is left unchanged.
        if (ReferenceNumbers.ContainsKey(@event.ReferenceNumber)) return;

        // Throws if no request or registration created this payment ID earlier.
        var entry = Dict[@event.ID];
        entry.ReferenceNumber = @event.ReferenceNumber;
        ReferenceNumbers.Add(@event.ReferenceNumber, entry);
    }

    private void On(PaymentStateSet @event)
    {
        var entry = Dict[@event.ID];
        entry.State = @event.State;
        // The card info from the event replaces any earlier value on every state change.
        entry.CreditCardInfo = @event.CreditCardInfo;

        if (@event.State == PaymentState.Succeeded) PaymentSuccessful?.Invoke(entry);
    }

    private void On(PaymentRemarkSet @event)
    {
        var entry = Dict[@event.ID];
        entry.Remark = @event.Remark;
    }

    private void DeleteMoneyVoucher(AggregateID<Order.Order> orderID, AggregateID<OrderItem> orderItemID)
    {
        var voucherEntry = GetMoneyVoucherEntry(orderID, orderItemID);
        if (voucherEntry is null) return;

        // Removing the code lets the same code be added again; the order's list stays in
        // MoneyVouchers even when it becomes empty.
        Vouchers.Remove(voucherEntry.OrderItem.VoucherInfo.Code.Code);
        MoneyVouchers[orderID]?.Remove(voucherEntry);
    }

    private void ChangeCancelState(MoneyVoucherEntry entry, bool newState)
    {
        entry.IsCanceled = newState;
        // Keeps the per-code entry in step with the per-order one, so GetVoucherEntry hides the
        // voucher while it is canceled.
        Vouchers[entry.OrderItem.VoucherInfo.Code.Code].IsCanceled = newState;
    }

    private MoneyVoucherEntry? GetMoneyVoucherEntry(AggregateID<Order.Order> orderID, AggregateID<OrderItem> orderItemID)
    {
        // Linear search of the order's list; returns null when the order or the item is unknown.
        return MoneyVouchers
            .GetValueOrDefault(orderID)
            ?.FirstOrDefault(f => f.OrderItem.OrderItemID == orderItemID);
    }

    private void AddMoneyVoucher(AggregateID<Order.Order> orderID, OrderItem orderItem)
    {
        if (orderItem is not MoneyVoucherOrderItem item) return;

        // Add throws on a duplicate key, so each voucher code can belong to only one voucher item
        // across all orders.
        Vouchers.Add(item.VoucherInfo.Code.Code, new VoucherPaymentEntry(item));
        if (!MoneyVouchers.TryGetValue(orderID, out var list))
            MoneyVouchers.Add(orderID, list = new List<MoneyVoucherEntry>());

        list.Add(new MoneyVoucherEntry(item));
    }

    private PaymentEntry AddPayment(AggregateID<Payment> id, PaymentInfo info, DateTimeOffset dateTimeOffset)
    {
        var entry = new PaymentEntry(id, info, dateTimeOffset.ToTimeZone());
        // Add throws on a repeated ID, so each payment ID must come from exactly one request or
        // registration event.
        Dict.Add(id, entry);
        if (!OrderDict.TryGetValue(info.OrderID, out var list))
            OrderDict.Add(info.OrderID, list = new List<PaymentEntry>());

        list.Add(entry);
        return entry;
    }

    public class PaymentEntry
    {
        public AggregateID<Payment> PaymentID { get; }
        public PaymentInfo PaymentInfo { get; }
        public string? ReferenceNumber { get; internal set; }
        public PaymentState State { get; internal set; }
        public CreditCardInfo CreditCardInfo { get; internal set; }
        public string? Remark { get; internal set; }
        public DateTimeOffset DateTimeOffset { get; }

        /// <summary>
        /// Combined with PriceInfo's own + operator.
        /// </summary>
        public PriceInfo AdditionalCost =>
            PaymentInfo.Tip + PaymentInfo.Fee;

        public PaymentEntry(AggregateID<Payment> id, PaymentInfo paymentInfo, DateTimeOffset dateTimeOffset)
        {
            PaymentID = id;
            PaymentInfo = paymentInfo;
            DateTimeOffset = dateTimeOffset;
        }
    }

    public class VoucherPaymentEntry
    {
        private readonly List<PaymentEntry> _Payments = new();

        internal MoneyVoucherOrderItem MoneyVoucherOrderItem { get; set; }

        /// <summary>
        /// Gross amount of the voucher item's value.
        /// </summary>
        public decimal InitialValue => MoneyVoucherOrderItem.ValueInfo.Amount.GrossAmount;

        public IEnumerable<PaymentEntry> Payments => _Payments;

        /// <summary>
        /// Recomputed on every read, with null entries counted as zero; for example, an initial
        /// value of 50 with payments of 20 and 10 gives a used value of 30 and a remaining value of
        /// 20, and nothing keeps the remaining value from going below zero.
        /// </summary>
        public decimal UsedValue => Payments.Sum(s => s?.PaymentInfo.Amount ?? decimal.Zero);
        public decimal RemainingValue => InitialValue - UsedValue;

        public string Code => MoneyVoucherOrderItem.VoucherInfo.Code.Code;

        public bool IsUsed => UsedValue > decimal.Zero;
        public bool IsCanceled { get; internal set; }

        public void Add(PaymentEntry payment) => _Payments.Add(payment);

        public VoucherPaymentEntry(MoneyVoucherOrderItem moneyVoucherOrderItem)
        {
            MoneyVoucherOrderItem = moneyVoucherOrderItem;
        }
    }

    /// <summary>
    /// Per-order record of a voucher item, whose cancel flag is set together with the per-code
    /// entry's flag.
    /// </summary>
    internal record MoneyVoucherEntry(MoneyVoucherOrderItem OrderItem)
    {
        public bool IsCanceled { get; internal set; }
    }

    public delegate void PaymentSuccessfulEventHandler(PaymentEntry payment);
}
