namespace ALBELOR.ContextComponents.Shop.BC.Order;

using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ES;
using ALBELOR.Sys;

/// <summary>
/// TransferObject: General entity. Contains a paid value of a money-voucher,
/// identified by <see cref="OrderItem.OrderItemID"/> and <see cref="OrderItem.Text"/>.
/// </summary>
public record MoneyVoucherOrderItem : OrderItem, IVoucherOrderItem, IValueOrderItem {

    /// <inheritdoc cref="IVoucherOrderItem.VoucherInfo"/>
    public VoucherInfo VoucherInfo { get; init; }

    /// <inheritdoc cref="IValueOrderItem.ValueInfo"/>
    public IValueInfo ValueInfo { get; init; }

    /// <summary>
    /// Gets the optional description text of the machine-generation of a <see cref="MoneyVoucherOrderItem"/>.
    /// </summary>
    public string? Description { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="MoneyVoucherOrderItem"/> record.
    /// A no-args constructor for serialization / deserialization purposes.
    /// </summary>
    protected MoneyVoucherOrderItem() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="MoneyVoucherOrderItem"/> record.
    /// </summary>
    /// <param name="orderItemID">The unique identifier for the money-voucher order item.</param>
    /// <param name="text">The money-voucher item's name and/or text, for e.g. admin purposes.</param>
    /// <param name="productID">Also known as SKU, article number or item number. The product the money-voucher
    /// order item represents.</param>
    /// <param name="voucherInfo">Voucher information.</param>
    /// <param name="amount">The gross amount for this money-voucher.</param>
    /// <param name="description">An optional description text of the money-voucher.</param>
    public MoneyVoucherOrderItem(
        AggregateID<OrderItem> orderItemID, LocalizableString? text, AggregateID<Product> productID,
                VoucherInfo voucherInfo, decimal amount, string? description = default) : base(orderItemID, text, productID) {
        // The voucher is stored by reference, so a later SetRedemption or SetCode on that
        // VoucherInfo also shows through this order item.
        VoucherInfo = voucherInfo;
        // The decimal is treated as a gross value: 25.00 becomes a PriceInfo built by
        // FromGross(25.00), and Default passes decimal.Zero.
        ValueInfo = new ValueInfo(PriceInfo.FromGross(amount));
        // Description is get-only, so it is set only here; the protected no-args constructor
        // leaves it null.
        Description = description;
    }

    /// <summary>
    /// Returns a <see cref="MoneyVoucherOrderItem"/> instance that represents 'no information' of a money-voucher order item
    /// consisting with empty values.
    /// </summary>
    public static MoneyVoucherOrderItem Default { get => new(default, default, default, VoucherInfo.Default, decimal.Zero); }
}
