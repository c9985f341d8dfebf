namespace ALBELOR.ContextComponents.Shop.BC.Payment;

/// <summary>
/// The real payment method of a payment recorded by hand.
/// </summary>
public enum ManualPaymentHandlingType
{
    ManualEC,
    ManualCreditCard,
    ManualBankTransfer,
    ManualPayPal,
    ManualCash
}
