using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Account.Command;

/// <summary>
/// Changes the balance of an account by a credit or a debit.
/// </summary>
public record ChangeAccountBalance(AggregateID<Account> ID, IBalanceChange Change) : AggregateCommand<Account>(ID);
