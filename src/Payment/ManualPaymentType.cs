/*
 * Marks a payment handled manually, with the given handling type.
 */
namespace ALBELOR.ContextComponents.Shop.BC.Payment;

public record ManualPaymentType(ManualPaymentHandlingType Type
                                ) : IPaymentType
    {
}
