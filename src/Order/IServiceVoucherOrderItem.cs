namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// Marker of an order item that is a service voucher; the projection tracks it in a ServiceVoucherOrderItemEntry.
/// </summary>
public interface IServiceVoucherOrderItem
{
}
