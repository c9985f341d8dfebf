using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Account.Event;

/// <summary>
/// Aggregate event for registered accounts.
/// </summary>
public record AccountRegistered(AggregateID<Account> ID, IAccountOwner AccountOwner, string AccountCode) : AggregateEvent<Account>(ID);
