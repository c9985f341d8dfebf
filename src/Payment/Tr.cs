using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Payment
{
    /// <summary>
    /// Display texts of payments, in English and German.
    /// </summary>
    public static class Tr
    {
        public static InternationalString Tip => new InternationalString("Tip", "Trinkgeld");
        public static InternationalString Cash => new InternationalString("Cash", "Bar");
        public static InternationalString EC => new InternationalString("EC card", "EC-Karte");
        public static InternationalString CreditCard => new InternationalString("Credit card", "Kreditkarte");
        public static InternationalString BankTransfer => new InternationalString("Bank transfer", "Überweisung");
        public static InternationalString ImmediateBankTransfer => new InternationalString("Immediate bank transfer", "Sofortüberweisung");
        public static InternationalString PayPal => new InternationalString("PayPal", "PayPal");
        public static InternationalString MoneyVoucher => new InternationalString("Money voucher", "Wertgutschein");
        public static InternationalString AccountBalance => new InternationalString("Account balance", "Kontoguthaben");
        public static InternationalString ServiceVoucher => new InternationalString("Service voucher", "Leistungsgutschein");
        public static InternationalString None => new InternationalString("None", "Keine");
        public static InternationalString MissingTranslation => new InternationalString("Missing translation", "Fehlende Übersetzung");

        /// <summary>
        /// "Manual: {0}" around the given text.
        /// </summary>
        public static InternationalString Manual(InternationalString text) => Wrap("Manual: {0}", "Manuell: {0}", text);

        /// <summary>
        /// "Fee {0}" around the given text, e.g. the payment method of a fee line.
        /// </summary>
        public static InternationalString Fee2(InternationalString text) => Wrap("Fee {0}", "Gebühr {0}", text);

        /// <summary>
        /// "Discount {0}" around the given text, e.g. the payment method of a negative fee line.
        /// </summary>
        public static InternationalString Discount2(InternationalString text) => Wrap("Discount {0}", "Rabatt {0}", text);

        private static InternationalString Wrap(string english, string german, InternationalString text) =>
            new InternationalString(
                string.Format(english, text.GetText(Languages.English)),
                string.Format(german, text.GetText(Languages.German)));
    }
}
