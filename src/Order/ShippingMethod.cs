namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// How a shipping order item is delivered.
/// </summary>
public enum ShippingMethod
{
    Online
}
