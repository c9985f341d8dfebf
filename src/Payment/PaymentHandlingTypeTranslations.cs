/*
 * Extension methods named T turn manual handling types, engine handling types and payment methods
 * into localized display strings. Any value not matched falls back to Tr.MissingTranslation.
 */
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Payment
{
    public static class PaymentHandlingTypeTranslations
    {
        /// <summary>
        /// Each label is wrapped by Tr.Manual around the base name. ManualCash still gets a manual
        /// cash label here, even though its PaymentMethod maps to None.
        /// </summary>
        public static InternationalString T(this ManualPaymentHandlingType type) =>
            type switch
            {
                ManualPaymentHandlingType.ManualBankTransfer => Tr.Manual(Tr.BankTransfer),
                ManualPaymentHandlingType.ManualCreditCard => Tr.Manual(Tr.CreditCard),
                ManualPaymentHandlingType.ManualEC => Tr.Manual(Tr.EC),
                ManualPaymentHandlingType.ManualPayPal => Tr.Manual(Tr.PayPal),
                ManualPaymentHandlingType.ManualCash => Tr.Manual(Tr.Cash),
                _ => Tr.MissingTranslation
            };

        /// <summary>
        /// AuthorizeNet shares the credit card label, and both bank transfer variants show the
        /// plain bank transfer label.
        /// </summary>
        public static InternationalString T(this EnginePaymentHandlingType type) => type switch
        {
            EnginePaymentHandlingType.AuthorizeNet or EnginePaymentHandlingType.CreditCard => Tr.CreditCard,
            EnginePaymentHandlingType.BankTransfer => Tr.BankTransfer,
            EnginePaymentHandlingType.ImmediateBankTransfer => Tr.BankTransfer,
            EnginePaymentHandlingType.PayPal => Tr.PayPal,
            _ => Tr.MissingTranslation
        };

        /// <summary>
        /// Unlike the engine mapping, ImmediateBanktransfer gets its own label, and None maps to
        /// Tr.None rather than the fallback.
        /// </summary>
        public static InternationalString T(this PaymentMethod val) => val switch
        {
            PaymentMethod.Cash => Tr.Cash,
            PaymentMethod.EC => Tr.EC,
            PaymentMethod.CreditCard => Tr.CreditCard,
            PaymentMethod.BankTransfer => Tr.BankTransfer,
            PaymentMethod.ImmediateBanktransfer => Tr.ImmediateBankTransfer,
            PaymentMethod.PayPal => Tr.PayPal,
            PaymentMethod.MoneyVoucher => Tr.MoneyVoucher,
            PaymentMethod.Account => Tr.AccountBalance,
            PaymentMethod.ServiceVoucher => Tr.ServiceVoucher,
            PaymentMethod.None => Tr.None,
            _ => Tr.MissingTranslation,
        };
    }
}
