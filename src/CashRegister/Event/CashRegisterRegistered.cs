using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.CashRegister.Event;

/// <summary>
/// Aggregate event for registered cash registers.
/// </summary>
public record CashRegisterRegistered(AggregateID<CashRegister> ID, CashRegisterInfo Register) : AggregateEvent<CashRegister>(ID);
