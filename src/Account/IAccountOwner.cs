namespace ALBELOR.ContextComponents.Shop.BC.Account
{
    /// <summary>
    /// The owner of an account, identified by a guid; each owner has at most one account.
    /// </summary>
    public interface IAccountOwner
    {
        Guid GetGuid();
    }
}
