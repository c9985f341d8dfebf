namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// An order item that carries a quantity.
/// </summary>
public interface IQuantityOrderItem
{
    /// <summary>
    /// Gets the quantity of the item.
    /// </summary>
    IQuantityInfo QuantityInfo { get; }
}
