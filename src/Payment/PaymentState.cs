namespace ALBELOR.ContextComponents.Shop.BC.Payment;

/// <summary>
/// State of a payment; the Payment aggregate decides which changes between them are allowed.
/// </summary>
public enum PaymentState
{
    Requested,
    Succeeded,
    Failed,
    Pending,
    Authorized
}
