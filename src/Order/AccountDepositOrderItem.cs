namespace ALBELOR.ContextComponents.Shop.BC.Order;

using ALBELOR.ContextComponents.Shop.BC.Account;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ES;
using ALBELOR.Sys;

/// <summary>
/// TransferObject: General entity. Contains information of a deposit to be applied to an account,
/// handled by a Identity Access Bounded Context component process manager,
/// identified by <see cref="OrderItem.OrderItemID"/> and <see cref="OrderItem.Text"/>.
/// </summary>
public record AccountDepositOrderItem : OrderItem, IValueOrderItem {

    /// <summary>
    /// Gets the account to deposit the credits on.
    /// </summary>
    public AggregateID<Account> AccountID { get; init; }

    /// <inheritdoc cref="IValueOrderItem.ValueInfo"/>
    public IValueInfo ValueInfo { get; init; }

    /// <summary>
    /// Initializes a new instance of the <see cref="AccountDepositOrderItem"/> record.
    /// A no-args constructor for serialization / deserialization purposes.
    /// </summary>
    protected AccountDepositOrderItem() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="AccountDepositOrderItem"/> record.
    /// </summary>
    /// <param name="orderItemID">The unique identifier for the account deposit order item.</param>
    /// <param name="text">The deposit item's name and/or text, for e.g. admin purposes.</param>
    /// <param name="productID">The product, for example <see href="https://en.wikipedia.org/wiki/Stock_keeping_unit">
    /// Stock keeping unit</see>, which identifies and relates to the deposit product.</param>
    /// <param name="accountID">The account to deposit the credits on.</param>
    /// <param name="amount">The gross amount for this deposit.</param>
    public AccountDepositOrderItem(
        AggregateID<OrderItem> orderItemID, LocalizableString? text, AggregateID<Product> productID,
                AggregateID<Account> accountID, decimal amount) : base(orderItemID, text, productID) {
        // The account ID is taken as given; Default passes default, so an empty deposit names no
        // real account.
        AccountID = accountID;
        // The amount is a gross value wrapped through PriceInfo.FromGross, in the same way as the
        // withdrawal and money-voucher items; a deposit of 50 gives FromGross(50).
        ValueInfo = new ValueInfo(PriceInfo.FromGross(amount));
    }

    /// <summary>
    /// Returns a <see cref="AccountDepositOrderItem"/> instance that represents 'no information' of a account deposit order item
    /// consisting with empty values.
    /// </summary>
    public static AccountDepositOrderItem Default {
        // Every identifier here is the default of its type, and the amount is zero, so this
        // instance stands for 'no deposit' rather than a real order line.
        get => new(default, default, default, default, decimal.Zero);
    }
}
