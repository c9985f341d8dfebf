using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Account.Command;

/// <summary>
/// Removes an account.
/// </summary>
public record RemoveAccount(AggregateID<Account> ID) : AggregateCommand<Account>(ID);
