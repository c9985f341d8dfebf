namespace ALBELOR.ContextComponents.Shop.BC.Account
{
    /// <summary>
    /// Kind of a debit (a positive balance change).
    /// </summary>
    public enum DebitType
    {
        None,
        Deposit,
        OrderCancellation
    }
}
