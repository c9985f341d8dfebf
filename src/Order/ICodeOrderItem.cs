namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// An order item identified by a code; an empty code is generated when the item is submitted or added.
/// </summary>
public interface ICodeOrderItem
{
    /// <summary>
    /// Gets the code of the item.
    /// </summary>
    CodeInfo Code { get; }
}
