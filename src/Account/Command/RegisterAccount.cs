using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Account.Command;

/// <summary>
/// Registers an account for an owner under the given account code.
/// </summary>
public record RegisterAccount(AggregateID<Account> ID, IAccountOwner AccountOwner, string AccountCode) : AggregateCommand<Account>(ID);
