namespace ALBELOR.ContextComponents.Shop.BC.Discount.Event
{
    using ES;
    using UserManagement.BC;
    using Order;

    /// <summary>
    ///     割引開始イベント
    /// </summary>
    public record DiscountOpened(AggregateID<Discount> ID, DiscountInfo Info) : AggregateEvent<Discount>(ID);

    /// <summary>
    ///     割引変更イベント
    /// </summary>
    public record DiscountChanged(AggregateID<Discount> ID, DiscountInfo Info) :
        AggregateEvent<Discount>(ID);

    /// <summary>
    ///     割引有効化イベント
    /// </summary>
    public record DiscountEnabled(AggregateID<Discount> ID) : AggregateEvent<Discount>(ID);

    /// <summary>
    ///     割引無効化イベント
    /// </summary>
    public record DiscountDisabled(AggregateID<Discount> ID) : AggregateEvent<Discount>(ID);

    /// <summary>
    ///     割引完了イベント
    /// </summary>
    public record DiscountClosed(AggregateID<Discount> ID) : AggregateEvent<Discount>(ID);
}
