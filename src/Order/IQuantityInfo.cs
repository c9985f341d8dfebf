namespace ALBELOR.ContextComponents.Shop.BC.Order;

using ALBELOR.ContextComponents.Shop.BC.Invoice;

/// <summary>
/// A quantity of items and the price of one of them.
/// </summary>
public interface IQuantityInfo
{
    /// <summary>
    /// Gets the item quantity.
    /// </summary>
    decimal Quantity { get; }

    /// <summary>
    /// Gets the price of a single item.
    /// </summary>
    PriceInfo SingleItemAmount { get; }
}
