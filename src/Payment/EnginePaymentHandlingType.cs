namespace ALBELOR.ContextComponents.Shop.BC.Payment;

/// <summary>
/// The payment method of a payment handled by a payment engine.
/// </summary>
public enum EnginePaymentHandlingType
{
    AuthorizeNet,
    CreditCard,
    BankTransfer,
    ImmediateBankTransfer,
    PayPal
}
