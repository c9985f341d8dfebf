/*
 * Marks a payment as paid in cash, with no handling type.
 */
namespace ALBELOR.ContextComponents.Shop.BC.Payment;

public record CashPayment : IPaymentType;
