namespace ALBELOR.ContextComponents.Shop.BC.Discount
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using ALBELOR.ES;
    using Invoice;
    using Order;
    using ProductCatalog;
    using System.Text.Json.Serialization;

    /// <summary>
    ///     すべての割引を表現する射影
    /// </summary>
    public class DiscountProjection : Projection<DiscountProjection>, IEnumerable<DiscountProjection.DiscountEntry>
    {
        /// <summary>
        /// Holds every open discount, enabled or not, keyed by ID; closing removes it.
        /// </summary>
        readonly Dictionary<AggregateID<Discount>, DiscountEntry> Discounts = new();

        /// <summary>
        /// Indexes discounts by their Info.Group, so lookup by group name avoids scanning every
        /// discount.
        /// </summary>
        readonly Dictionary<string, List<DiscountEntry>> Groups = new();

        /// <summary>
        ///     有効な割引を取得する
        /// </summary>
        public IEnumerable<DiscountEntry> EnabledDiscounts
            => Discounts.Values.Where(discount => !discount.IsDisabled);

        /// <summary>
        ///     すべての割引を取得する
        /// </summary>
        public IEnumerable<DiscountEntry> GetDiscounts() => Discounts.Values;

        /// <summary>
        ///     すべての割引グループを取得する
        /// </summary>
        public IEnumerable<string> GetGroups() => Groups.Keys;

        /// <summary>
        ///     割引IDから割引を取得する
        /// </summary>
        /// <param name="id">割引ID</param>
        /// <returns>割引</returns>
        public DiscountEntry this[AggregateID<Discount> id]
            => Discounts.GetValueOrDefault(id);

        /// <summary>
        ///     グループ名から割引を取得する
        /// </summary>
        /// <param name="group">グループ名</param>
        /// <returns>グループに属する割引</returns>
        public IEnumerable<DiscountEntry> this[string group] => Groups.GetValueOrDefault(group) ?? Enumerable.Empty<DiscountEntry>();

        IEnumerator<DiscountEntry> IEnumerable<DiscountEntry>.GetEnumerator() => Discounts.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => Discounts.Values.GetEnumerator();

        /// <summary>
        ///     割引数
        /// </summary>
        public int Count => Discounts.Count;

        private void On(Event.DiscountOpened @event) => AddDiscount(@event.ID, @event.Info);

        private void On(Event.DiscountClosed @event) => RemoveDiscount(@event.ID);

        /// <summary>
        /// Throws KeyNotFoundException if the discount was never opened or is already closed.
        /// </summary>
        private void On(Event.DiscountEnabled @event) => Discounts[@event.ID].IsDisabled = false;

        private void On(Event.DiscountDisabled @event) => Discounts[@event.ID].IsDisabled = true;

        /// <summary>
        /// A change is a remove and re-add, so the group lists follow a changed Group and the entry
        /// is rebuilt from the new info; it keeps its disabled flag.
        /// </summary>
        private void On(Event.DiscountChanged @event) {
            var isDisabled = Discounts[@event.ID].IsDisabled;
            // Must run before AddDiscount, because Dictionary.Add throws on an ID that is still
            // present.
            RemoveDiscount(@event.ID);
            AddDiscount(@event.ID, @event.Info);
            Discounts[@event.ID].IsDisabled = isDisabled;
        }

        private void AddDiscount(AggregateID<Discount> discountID, DiscountInfo info) {
            var discount = new DiscountEntry(discountID, info);
            // Throws on a duplicate open of the same ID, so each ID is opened at most once until
            // closed.
            Discounts.Add(discountID, discount);
            if (!Groups.TryGetValue(info.Group, out var discounts))
                Groups.Add(info.Group, discounts = new List<DiscountEntry>());
            discounts.Add(discount);
        }

        private void RemoveDiscount(AggregateID<Discount> discountID) {
            // Reads the group before removing the entry; an unknown ID throws here.
            var key = Discounts[discountID].Info.Group;
            if (Groups.TryGetValue(key, out var discounts))
                foreach (var discount in discounts.ToArray())
                    if (discount.DiscountID == discountID) discounts.Remove(discount);
            Discounts.Remove(discountID);
        }

        /// <summary>
        ///     個々の割引情報を表現する
        /// </summary>
        public class DiscountEntry {
            /// <summary>
            ///     割引ID
            /// </summary>
            public AggregateID<Discount> DiscountID {
                get;
            }

            /// <summary>
            ///     割引情報
            /// </summary>
            public DiscountInfo Info { get; internal set; }

            /// <summary>
            ///     この割引が無効かどうか
            /// </summary>
            public bool IsDisabled { get; internal set; }

            /// <summary>
            ///     指定の割引IDと割引情報を使用して新しい<see cref="DiscountEntry"/>を作成する。
            /// </summary>
            /// <param name="id">割引ID</param>
            /// <param name="info">割引情報</param>
            public DiscountEntry(AggregateID<Discount> id, DiscountInfo info) {
                DiscountID = id;
                Info = info;
            }

            /// <summary>
            ///     割引を適用する
            /// </summary>
            public PriceInfo UseDiscount( OrderItem orderItem ) {
				// Items without a value price count as zero, so the discount then reduces zero.
				var value = (orderItem as IValueOrderItem)?.ValueInfo.Amount ?? PriceInfo.Zero;
                // Outside the date range, or for an item the restriction rejects, the price is
                // returned unchanged; a discount without a restriction applies to every item.
                return IsValidDate() && (Info.Discountable?.IsDiscountable(orderItem) ?? true)
                    ? Info.Reduction.UseReduction(value)
                    : value;
			}

            /// <summary>
            /// Both ends are inclusive: a discount from day 1 to day 3 applies on days 1, 2 and 3.
            /// </summary>
            private bool IsValidDate() => Info.StartDate <= Time.Today && Info.EndDate >= Time.Today;
        }
    }
}
