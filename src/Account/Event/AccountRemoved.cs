using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Account.Event;

/// <summary>
/// Aggregate event for removed accounts.
/// </summary>
public record AccountRemoved(AggregateID<Account> ID) : AggregateEvent<Account>(ID);
