using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.CashRegister.Event;

/// <summary>
/// Aggregate event for removed cash registers.
/// </summary>
public record CashRegisterRemoved(AggregateID<CashRegister> ID) : AggregateEvent<CashRegister>(ID);
