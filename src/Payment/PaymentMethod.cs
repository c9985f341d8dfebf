namespace ALBELOR.ContextComponents.Shop.BC.Payment;

/// <summary>
/// The way a payment was made, as reported by each PaymentInfo.
/// </summary>
public enum PaymentMethod
{
    None,
    Cash,
    EC,
    CreditCard,
    BankTransfer,
    ImmediateBanktransfer,
    PayPal,
    MoneyVoucher,
    Account,
    ServiceVoucher
}
