/*
 * Holds optional, nullable card details as an immutable transfer value.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Payment;

public readonly record struct CreditCardInfo(
    string? CardNumberLastDigits,
    string? CardHolder,
    string? CardCompany,
    string? CardExpiry
): ITransferObject;
