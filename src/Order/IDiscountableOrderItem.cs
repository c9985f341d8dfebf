namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// Marker of an order item that a discount may reduce.
/// </summary>
public interface IDiscountableOrderItem
{
}
