using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.CashRegister.Event;

/// <summary>
/// Aggregate event for changing cash registers.
/// </summary>
public record CashRegisterChanged(AggregateID<CashRegister> ID, CashRegisterInfo Register) : AggregateEvent<CashRegister>(ID);
