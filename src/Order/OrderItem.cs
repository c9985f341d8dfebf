/*
 * Defines an order line's identity and product link, and the value records that price it. A base
 * value type turns a quantity into an IntegerQuantityInfo or DecimalQuantityInfo that carries the
 * per-unit amount, then returns a copy whose amount is multiplied by that quantity.
 * ModifyableValueInfo keeps the multiplied base amount apart from its alterations and applies them
 * each time Amount is read. The quantity interfaces narrow the general QuantityInfo to a typed
 * one.
 */
using ALBELOR.ContextComponents.Shop.BC.Modification;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;
using ALBELOR.Sys;
using System;
using System.Linq;
using System.Security.Authentication;

namespace ALBELOR.ContextComponents.Shop.BC.Order;

public record OrderItem : IInfo
{
  public AggregateID<OrderItem> OrderItemID { get; init; }
  public LocalizableString Text { get; init; }
  public string? Remarks { get; init; }
  public AggregateID<Product> ProductID { get; init; }
  public string ExtKey { get; init; }
  public PointOfSale PointOfSaleForLastChange { get; init; }
  public DateOnly PaymentDueDate { get; init; }

  protected OrderItem() { }
  public OrderItem(AggregateID<OrderItem> orderItemID, LocalizableString text, AggregateID<Product> productID)
  {
    (OrderItemID, Text, ProductID) = (orderItemID, text, productID);
  }

  /// <summary>
  /// Checks that OrderItemID is not the default value, passing the caller's id along to the helper;
  /// derived records may override it to check more.
  /// </summary>
  public virtual void AssertValidInfo<T>(AggregateID<T> id)
  {
    ValidationHelper.AssertNotDefault<OrderItem, T>(OrderItemID, id);
  }

  /// <summary>
  /// Always false here, so only derived records that override this ever match a search query.
  /// </summary>
  public virtual bool Contains(string query) => false;
}

public record RestrictionInfo(IRestriction[] Restrictions)
{
  /// <summary>
  /// All is true for an empty Restrictions array, so a restriction-free item is valid on every date
  /// and time.
  /// </summary>
  public bool IsValid(DateOnly date) => Restrictions.All(r => r.IsValid(date));
  public bool IsValid(TimeOnly time) => Restrictions.All(r => r.IsValid(time));
}

public record AlterationItem(AggregateID<Modification.Modification> ModificationID, LocalizableString Title, Alteration Alteration)
{ }

public abstract record BaseValueInfo
{
  public PriceItem[]? SubAmounts { get; init; }

  protected abstract Invoice.PriceInfo QuantityHandlingAmount { get; }

  /// <summary>
  /// The quantity info records the amount before multiplying, as the single-item amount, and
  /// WithQuantity then scales the copy. Calling this again on the result multiplies once more.
  /// </summary>
  public IValueInfo ApplyQuantity(int quantity, out IntegerQuantityInfo quantityInfo)
  {
    quantityInfo = new IntegerQuantityInfo(quantity, QuantityHandlingAmount);
    return WithQuantity(quantityInfo);
  }

  public IValueInfo ApplyQuantity(decimal quantity, out DecimalQuantityInfo quantityInfo)
  {
    quantityInfo = new DecimalQuantityInfo(quantity, QuantityHandlingAmount);
    return WithQuantity(quantityInfo);
  }

  internal abstract IValueInfo WithQuantity<T>(T quantityInfo)
    where T : IQuantityInfo;
}

public record ModifyableValueInfo : BaseValueInfo, IValueInfo
{
  protected ModifyableValueInfo() { }
  public ModifyableValueInfo(Invoice.PriceInfo amount, AlterationItem[] modifiers)
  {
    OriginalAmount = amount;
    Modifiers = modifiers;
  }
  public ModifyableValueInfo(PriceItem[] subAmounts, AlterationItem[] modifiers)
  {
    Modifiers = modifiers;
    // With exactly one part, its price becomes the amount and SubAmounts stays null. With two
    // parts priced 3 and 4, both are kept and the amount is 7.
    if (subAmounts.Length == 1)
      OriginalAmount = subAmounts[0].PriceInfo;
    else
    {
      SubAmounts = subAmounts;
      OriginalAmount = subAmounts.Select(s => s.PriceInfo).Sum();
    }
  }

  public Invoice.PriceInfo OriginalAmount { get; init; }
  public AlterationItem[] Modifiers { get; init; }

  protected override Invoice.PriceInfo QuantityHandlingAmount => OriginalAmount;

  /// <summary>
  /// Recomputed on every read: each alteration is applied to the previous result in array order, so
  /// the order of Modifiers matters, and applying a quantity scales only the base before the
  /// alterations run.
  /// </summary>
  public Invoice.PriceInfo Amount
  {
    get
    {
      Invoice.PriceInfo intermediateResult = OriginalAmount;
      foreach (var modifier in Modifiers)
        intermediateResult = modifier.Alteration.UseAlteration(intermediateResult);
      return intermediateResult;
    }
  }

  /// <summary>
  /// Builds a new zero-valued instance with no modifiers on each access.
  /// </summary>
  public static ModifyableValueInfo Default => new ModifyableValueInfo(Invoice.PriceInfo.Zero, Array.Empty<AlterationItem>());

  /// <summary>
  /// Only OriginalAmount is scaled; Modifiers and SubAmounts are copied over unchanged.
  /// </summary>
  internal override IValueInfo WithQuantity<T>(T quantityInfo) => this with
  {
    OriginalAmount = QuantityHandlingAmount * quantityInfo.Quantity
  };
}

public record ValueInfo : BaseValueInfo, IValueInfo
{
  protected ValueInfo() { }
  public ValueInfo(Invoice.PriceInfo amount) => Amount = amount;
  public ValueInfo(PriceItem[] subAmounts)
  {
    if (subAmounts.Length == 1)
      Amount = subAmounts[0].PriceInfo;
    else
    {
      SubAmounts = subAmounts;
      Amount = subAmounts.Select(s => s.PriceInfo).Sum();
    }
  }

  public static ValueInfo Default => new ValueInfo(Invoice.PriceInfo.Zero);

  public Invoice.PriceInfo Amount { get; init; }
  protected override Invoice.PriceInfo QuantityHandlingAmount => Amount;

  /// <summary>
  /// SubAmounts is copied unchanged and is not scaled by the quantity.
  /// </summary>
  internal override IValueInfo WithQuantity<T>(T quantityInfo) => this with
  {
    Amount = QuantityHandlingAmount * quantityInfo.Quantity
  };
}

public interface IDecimalQuantityOrderItem : IQuantityOrderItem
{
  new DecimalQuantityInfo QuantityInfo { get; }
  /// <summary>
  /// Maps the general QuantityInfo onto the typed decimal one, so implementers supply only the
  /// typed property.
  /// </summary>
  IQuantityInfo IQuantityOrderItem.QuantityInfo => QuantityInfo;
}

public interface IIntegerQuantityOrderItem : IQuantityOrderItem
{
  new IntegerQuantityInfo QuantityInfo { get; }
  IQuantityInfo IQuantityOrderItem.QuantityInfo => QuantityInfo;
}

public record DecimalQuantityInfo(decimal Quantity, Invoice.PriceInfo SingleItemAmount) : IQuantityInfo
{
  public static DecimalQuantityInfo Default => new DecimalQuantityInfo(decimal.Zero, Invoice.PriceInfo.Zero);
}
