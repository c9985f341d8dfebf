namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// Kind of an order; the default is a physical order.
/// </summary>
public enum OrderType
{
    PhysicalOrder,
    AdditionalProducts
}
