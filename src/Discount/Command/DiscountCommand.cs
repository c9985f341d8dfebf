namespace ALBELOR.ContextComponents.Shop.BC.Discount.Command
{
    using ES;
    using UserManagement.BC;

    /// <summary>
    ///     Opens a discount.
    /// </summary>
    public record OpenDiscount(AggregateID<Discount> ID, DiscountInfo Info) : AggregateCommand<Discount>(ID);

    /// <summary>
    ///     Changes the settings of a discount.
    /// </summary>
    public record ChangeDiscount(AggregateID<Discount> ID, DiscountInfo Info) : AggregateCommand<Discount>(ID);

    /// <summary>
    ///     Enables a discount.
    /// </summary>
    public record EnableDiscount(AggregateID<Discount> ID) : AggregateCommand<Discount>(ID);

    /// <summary>
    ///     Disables a discount.
    /// </summary>
    public record DisableDiscount(AggregateID<Discount> ID) : AggregateCommand<Discount>(ID);

    /// <summary>
    ///     Closes a discount for good.
    /// </summary>
    public record CloseDiscount(AggregateID<Discount> ID) : AggregateCommand<Discount>(ID);
}
