namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// An order item that is a voucher, with its code, expiry and redemption.
/// </summary>
public interface IVoucherOrderItem
{
    /// <summary>
    /// Gets the voucher information.
    /// </summary>
    VoucherInfo VoucherInfo { get; }
}
