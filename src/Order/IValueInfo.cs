namespace ALBELOR.ContextComponents.Shop.BC.Order;

using ALBELOR.ContextComponents.Shop.BC.Invoice;

/// <summary>
/// The value of an order item: its total amount and, when it is made of several parts, their breakdown.
/// </summary>
public interface IValueInfo
{
    /// <summary>
    /// Gets the total amount of the item.
    /// </summary>
    PriceInfo Amount { get; }

    /// <summary>
    /// Gets the parts the amount is made of; null when the amount is not broken down.
    /// </summary>
    PriceItem[]? SubAmounts { get; }
}
