/*
 * Holds the read-side state of one order: its item entries keyed by item ID, removed items with
 * their removal dates, cancellation status and recorded deposit usages. Amounts are worked out on
 * every read. Item totals come from uncanceled value items, and payment figures come from the
 * succeeded payments that the payment projection holds for this order's ID, so no payment sums are
 * stored here. The mutators change entries in place. TryGetPaymentGroup links items and payments
 * that reference each other, so IsPaidFully can judge one item by its group's balance instead of
 * the whole order's.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using ALBELOR.ES;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using static ALBELOR.ContextComponents.Shop.BC.Payment.PaymentProjection;

namespace ALBELOR.ContextComponents.Shop.BC.Order
{
    public class OrderEntry
    {
        private readonly PaymentProjection PaymentProjection;
        public AggregateID<Order> OrderID { get; }

        public OrderInfo Order { get; internal set; }
        public bool IsCanceled { get; internal set; }
        public DateOnly ReversionDate { get; internal set; }
        public string? ReasonForCancellation { get; internal set; }


        private readonly Dictionary<AggregateID<OrderItem>, OrderItemEntry> _OrderItems = new();
        public IEnumerable<OrderItemEntry> OrderItems => _OrderItems.Values;

        public int OrderItemCount => _OrderItems.Count;

        /// <summary>
        /// Canceled items and items that are not IValueOrderItem add nothing to this amount.
        /// </summary>
        public PriceInfo OrderItemAmount => OrderItems.Where(e => !e.IsCanceled).Select(e => e.OrderItem)
            .OfType<IValueOrderItem>().Select(s => s.ValueInfo.Amount).Sum();

        /// <summary>
        /// The additional cost of each succeeded payment is added on top of the item amount.
        /// </summary>
        public PriceInfo TotalAmount => OrderItemAmount + Payments.Select(p => p.AdditionalCost).Sum();
        public decimal PaidAmount => Payments.Sum(e => e.PaymentInfo.Amount);
        /// <summary>
        /// Example: a gross total of 120 with payments of 50 and 30 leaves 40 unpaid; an overpaid
        /// order gives a negative value.
        /// </summary>
        public decimal UnpaidAmount => TotalAmount.GrossAmount - PaidAmount;
        /// <summary>
        /// Max over an empty sequence of DateOnly throws InvalidOperationException, so this needs
        /// at least one item entry.
        /// </summary>
        public DateOnly PaymentDueDate => OrderItems.Max(i => i.OrderItem.PaymentDueDate);
        /// <summary>
        /// Only succeeded payments count, so every payment-derived figure here ignores payments in
        /// any other state.
        /// </summary>
        public IEnumerable<PaymentEntry> Payments => PaymentProjection[OrderID]
            .Where(w => w.State == PaymentState.Succeeded);

        public DateTimeOffset Submitted { get; }
        public DateTimeOffset Edited { get; internal set; }

        public bool NeedsShipping => OrderItems.Any(a => a.OrderItem is ShippingOrderItem);
        public decimal NeededDepositAmount => OrderItems.Select(i => i.OrderItem).OfType<INeedDeposit>().Sum(s => s.NeededDepositAmount);


        internal readonly Dictionary<AggregateID<decimal>, DepositUsageInfo> _UsedDeposits = new();
        public decimal DepositAmountUsed => _UsedDeposits.Values.Sum(d => d.Amount);

        /// <summary>
        /// Example: succeeded payments carrying deposits of 60 and 40, with usages of 30 and 20,
        /// leave 50 available.
        /// </summary>
        public decimal DepositAmountAvailable =>
            Payments.Sum(p => p.PaymentInfo.Deposit) - DepositAmountUsed;

        /// <summary>
        /// Returns null for an unknown usage ID instead of throwing.
        /// </summary>
        public DepositUsageInfo? this[AggregateID<decimal> usageID] => _UsedDeposits.GetValueOrDefault(usageID);

        private readonly List<DeletedOrderItemEntry> _RemovedOrderItemEntries = new();
        public IEnumerable<DeletedOrderItemEntry> RemovedOrderItemEntries => _RemovedOrderItemEntries;

        /// <summary>
        /// Matches on the item's own OrderItemID rather than the dictionary key, and returns null
        /// when nothing matches.
        /// </summary>
        public OrderItemEntry? this[AggregateID<OrderItem> itemID]
            => OrderItems.FirstOrDefault(t => t.OrderItem.OrderItemID == itemID);

        public OrderEntry(AggregateID<Order> id, OrderInfo order, DateTimeOffset submitted,
            PaymentProjection payments)
        {
            OrderID = id;
            Order = order;
            Submitted = submitted;
            PaymentProjection = payments;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the ID is already present.
        /// </summary>
        public void AddOrderItem(AggregateID<OrderItem> orderItemID, OrderItemEntry orderItemEntry)
            => _OrderItems.Add(orderItemID, orderItemEntry);

        public void ChangeOrderItem(AggregateID<OrderItem> orderItemID, OrderItem orderItem)
        {
            // Unknown IDs are ignored without error.
            if (_OrderItems.ContainsKey(orderItemID)) _OrderItems[orderItemID].OrderItem = orderItem;
        }

        public bool RemoveOrderItem(AggregateID<OrderItem> orderItemID, DateOnly dateOfRemoval,
            [NotNullWhen(true)] out OrderItemEntry? entry)
        {
            entry = null;

            // When the ID is absent, this returns false with entry still null and the removed list
            // unchanged.
            if (!_OrderItems.Remove(orderItemID, out var removedEntry)) return false;

            // The removed entry is kept with its date so Contains can still search it when asked.
            _RemovedOrderItemEntries.Add(new DeletedOrderItemEntry(removedEntry, dateOfRemoval));
            entry = removedEntry;
            return true;
        }

        public void CancelOrder(AggregateID<OrderItem>[] orderItemIDs, string reason, DateOnly reversionDate)
        {
            IsCanceled = true;
            ReversionDate = reversionDate;
            ReasonForCancellation = reason;

            // Only the listed items are flagged, and flagged items drop out of OrderItemAmount and
            // the group payable. Unlisted items stay active while the order itself is marked
            // canceled.
            foreach (OrderItemEntry? e in OrderItems.Where(w => orderItemIDs.Contains(w.OrderItem.OrderItemID)))
                e.IsCanceled = true;
        }

        public void RestoreOrder()
        {
            IsCanceled = false;
            ReversionDate = default;
            ReasonForCancellation = null;

            // Every item is un-canceled, including any canceled by means other than CancelOrder.
            foreach (OrderItemEntry? item in OrderItems) item.IsCanceled = false;
        }

        public bool Contains(string? query, bool includeRemovedEntries = false)
        {
            string[]? terms = query?.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            // A null, empty or whitespace-only query matches every order.
            if (terms == null || terms.Length == 0) return true;
            // Each term must match somewhere, but different terms may match different fields; for
            // "a b", "a" may hit an item while "b" hits the contact.
            if (terms.Length > 1) return terms.All(q => Contains(q, includeRemovedEntries));

            query = terms[0];

            // A single term matches if any of these sources contains it. The submission date is
            // compared in the current culture's short date format.
            return OrderItems
                       .Select(entry => entry.OrderItem)
                       .Any(item => item.Contains(query))
                   || OrderItems.Any(entry =>
                       Projection<OrderProjection>.Instance.GetServiceVoucherByUsedTicket(entry.OrderItem.OrderItemID)
                           ?.OrderItem?.Contains(query) == true)
                   || OrderItems.Any(entry => (entry as ServiceVoucherOrderItemEntry)?.OrderItem.Contains(query) == true)
                   || (Order.Contact?.Contains(query) ?? false)
                   || Projection<InvoiceProjection>.Instance[OrderID]
                       ?.Invoices.Any(a => a.Info.Contains(query)) == true
                   || Submitted.ToString("d").Contains(query)
                   || (includeRemovedEntries
                       && _RemovedOrderItemEntries.Any(entry => entry.OrderItemEntry.OrderItem.Contains(query)));
        }

        /// <summary>
        /// An unknown item ID gives false. A known item counts as paid when it is not a value item,
        /// when the whole order has no unpaid balance, or when its payment group's paid amount
        /// covers its payable.
        /// </summary>
        public bool IsPaidFully(AggregateID<OrderItem> orderItemID)
            => _OrderItems.TryGetValue(orderItemID, out OrderItemEntry? entry)
               && (entry.OrderItem is not IValueOrderItem
                   || UnpaidAmount <= 0
                   || TryGetPaymentGroup(orderItemID, out PaymentGroup? paymentGroup) && paymentGroup.PaidAmount >= paymentGroup.Payable);

        public bool TryGetPaymentGroup(AggregateID<OrderItem> orderItemID,
            [NotNullWhen(true)] out PaymentGroup? paymentGroup)
        {
            paymentGroup = null;
            if (!_OrderItems.TryGetValue(orderItemID, out OrderItemEntry? basis)) return false;

            HashSet<PaymentEntry> payments = new();

            HashSet<OrderItemEntry> items = new() { basis };

            // Starting at -1 forces the loop body to run at least once.
            var paymentCount = -1;
            var itemCount = -1;

            // The loop repeats until neither set grows. Example: item A is paid by P1, which
            // covers A and B, and P2 covers B and C. The first pass adds P1 and then B; the next
            // adds P2 and then C. The loop ends because both sets only grow and are bounded by the
            // order's payments and items.
            while (paymentCount != payments.Count || itemCount != items.Count)
            {
                paymentCount = payments.Count;
                itemCount = items.Count;

                foreach (PaymentEntry? payment in Payments.Where(p =>
                             p.PaymentInfo.OrderItems?.Any(id => items.Any(i => i.OrderItem.OrderItemID == id)) == true))
                    payments.Add(payment);

                // IDs that are no longer in the dictionary, such as removed items, are skipped.
                foreach (OrderItemEntry? entry in payments
                             .SelectMany(p => p.PaymentInfo?.OrderItems ?? Array.Empty<AggregateID<OrderItem>>())
                             .Select(id => _OrderItems.TryGetValue(id, out OrderItemEntry? item) ? item : null)
                             .Where(w => w != null)
                        )
                    items.Add(entry!);
            }

            // The full amount of each grouped payment counts, even where it also covers items
            // outside this order's current entries.
            var paidAmount = payments.Sum(p => p.PaymentInfo.Amount);

            AggregateID<OrderItem>[]
                itemIDs = items.Select(item => item.OrderItem.OrderItemID).ToArray();

            // Payable counts the gross value of every uncanceled value item in the group plus the
            // additional cost of every grouped payment, matching how TotalAmount is built for the
            // whole order.
            var payable = items.Where(e => !e.IsCanceled).Select(e => e.OrderItem).OfType<IValueOrderItem>().Sum(v => v.ValueInfo.Amount.GrossAmount)
                          + payments.Sum(p => p.AdditionalCost.GrossAmount);

            paymentGroup = new PaymentGroup(itemIDs, paidAmount, payable);
            return true;
        }


        /// <summary>
        /// Carries the grouped item IDs together with the paid and payable gross sums that
        /// IsPaidFully compares.
        /// </summary>
        public record PaymentGroup(AggregateID<OrderItem>[] OrderItemIDs, decimal PaidAmount, decimal Payable);
    }
}
