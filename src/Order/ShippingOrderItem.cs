namespace ALBELOR.ContextComponents.Shop.BC.Order;

using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ES;
using ALBELOR.Sys;

/// <summary>
/// TransferObject: General entity. Contains a value of shipping activities,
/// identified by <see cref="OrderItem.OrderItemID"/> and <see cref="OrderItem.Text"/>.
/// </summary>
public record ShippingOrderItem : OrderItem, IValueOrderItem {

    /// <inheritdoc cref="IValueOrderItem.ValueInfo"/>
    public IValueInfo ValueInfo { get; init; }

    /// <summary>
    /// Gets the value item's shipping method.
    /// </summary>
    public ShippingMethod ShippingMethod { get; init; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShippingOrderItem"/> record.
    /// A no-args constructor for serialization / deserialization purposes.
    /// </summary>
    protected ShippingOrderItem() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShippingOrderItem"/> record.
    /// </summary>
    /// <param name="orderItemID">The unique identifier for the value/shipping order item.</param>
    /// <param name="text">The value/shipping item's name and/or text, for e.g. admin purposes.</param>
    /// <param name="productID">The product the value/shipping item represents.</param>
    /// <param name="amount">The gross amount for this value/shipping item.</param>
    /// <param name="shippingMethod">The shipping method.</param>
    public ShippingOrderItem(
        AggregateID<OrderItem> orderItemID, LocalizableString? text, AggregateID<Product> productID,
                PriceInfo amount, ShippingMethod shippingMethod) : base(orderItemID, text, productID) {
        // The shipping charge is taken as a complete PriceInfo, unlike the voucher and account
        // items, which wrap a decimal through PriceInfo.FromGross.
        ValueInfo = new ValueInfo(amount);
        // ShippingMethod has no default of its own here; Default passes ShippingMethod.Online
        // explicitly, so an empty shipping item still reports an online method.
        ShippingMethod = shippingMethod;
    }

    /// <summary>
    /// Returns a <see cref="ShippingOrderItem"/> instance that represents 'no information' of a shipping order item
    /// consisting with empty values.
    /// </summary>
    public static ShippingOrderItem Default { get => new(default, default, default, PriceInfo.Zero, ShippingMethod.Online); }
}
