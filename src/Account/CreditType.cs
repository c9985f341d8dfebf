namespace ALBELOR.ContextComponents.Shop.BC.Account
{
    /// <summary>
    /// Kind of a credit (a negative balance change).
    /// </summary>
    public enum CreditType
    {
        None,
        Withdrawal,
        InvoicePayment
    }
}
