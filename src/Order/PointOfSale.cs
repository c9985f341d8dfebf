namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// Where an order or order item was last changed; no value is named yet, so only the default exists.
/// </summary>
public enum PointOfSale
{
}
