namespace ALBELOR.ContextComponents.Shop.BC.Account
{
    /// <summary>
    /// A negative balance change, such as a withdrawal or an invoice payment. The amount must not be positive.
    /// </summary>
    public record CreditInfo(CreditType Type, decimal Amount, string Comment)
        : IBalanceChange;

}
