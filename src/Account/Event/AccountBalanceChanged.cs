using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Account.Event;

/// <summary>
/// Aggregate event for changed account balances.
/// </summary>
public record AccountBalanceChanged(AggregateID<Account> ID, IBalanceChange Change) : AggregateEvent<Account>(ID);
