namespace ALBELOR.ContextComponents.Shop.BC.Order;

using ALBELOR.ContextComponents.Shop.BC.Account;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ES;
using ALBELOR.Sys;

/// <summary>
/// TransferObject: General entity. Contains information of a withdrawal to be applied to an account,
/// handled by a Identity Access Bounded Context component process manager,
/// identified by <see cref="OrderItem.OrderItemID"/> and <see cref="OrderItem.Text"/>.
/// </summary>
public record AccountWithdrawalOrderItem : OrderItem, IValueOrderItem {

    /// <summary>
    /// Gets the account to withdraw the credits from.
    /// </summary>
    public AggregateID<Account> AccountID { get; init; }

    /// <inheritdoc cref="IValueOrderItem.ValueInfo"/>
    public IValueInfo ValueInfo { get; init; }

    /// <summary>
    /// Initializes a new instance of the <see cref="AccountWithdrawalOrderItem"/> record.
    /// A no-args constructor for serialization / deserialization purposes.
    /// </summary>
    protected AccountWithdrawalOrderItem() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="AccountWithdrawalOrderItem"/> record.
    /// </summary>
    /// <param name="orderItemID">The unique identifier for the account withdrawal order item.</param>
    /// <param name="text">The withdrawal item's name and/or text, for e.g. admin purposes.</param>
    /// <param name="productID">The product, for example <see href="https://en.wikipedia.org/wiki/Stock_keeping_unit">
    /// Stock keeping unit</see>, which identifies and relates to the withdrawal product.</param>
    /// <param name="accountID">The account to withdraw the credits from.</param>
    /// <param name="amount">The gross amount for this withdrawal.</param>
    public AccountWithdrawalOrderItem(
        AggregateID<OrderItem> orderItemID, LocalizableString? text, AggregateID<Product> productID,
                AggregateID<Account> accountID, decimal amount) : base(orderItemID, text, productID) {
        // The account ID is taken as given; Default passes default, so an empty withdrawal names
        // no real account.
        AccountID = accountID;
        // The amount is wrapped as a gross price with the same sign as it was given, so a
        // withdrawal of 50 becomes FromGross(50), not a negated value.
        ValueInfo = new ValueInfo(PriceInfo.FromGross(amount));
    }

    /// <summary>
    /// Returns a <see cref="AccountWithdrawalOrderItem"/> instance that represents 'no information' of a account withdrawal order item
    /// consisting with empty values.
    /// </summary>
    public static AccountWithdrawalOrderItem Default {
        // Every identifier here is the default of its type, and the amount is zero, so this
        // instance stands for 'no withdrawal' rather than a real order line.
        get => new(default, default, default, default, decimal.Zero);
    }
}
