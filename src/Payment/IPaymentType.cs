namespace ALBELOR.ContextComponents.Shop.BC.Payment;

/// <summary>
/// Marker of a kind of payment (cash, manual or engine) that a payment fee applies to.
/// </summary>
public interface IPaymentType
{
}
