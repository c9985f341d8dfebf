namespace ALBELOR.ContextComponents.Shop.BC.Account
{
    /// <summary>
    /// A change of an account balance; credits are negative, debits positive.
    /// </summary>
    public interface IBalanceChange
    {
        decimal Amount { get; }
    }
}
