namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// An order item that carries a value.
/// </summary>
public interface IValueOrderItem
{
    /// <summary>
    /// Gets the value of the item.
    /// </summary>
    IValueInfo ValueInfo { get; }
}
