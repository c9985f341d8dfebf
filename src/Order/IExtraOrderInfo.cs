namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// Marker of the caller's own extra data attached to an order.
/// </summary>
public interface IExtraOrderInfo
{
}
