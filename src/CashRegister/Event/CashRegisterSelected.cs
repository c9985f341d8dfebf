using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.CashRegister.Event;

/// <summary>
/// Aggregate event for selected cash registers.
/// </summary>
public record CashRegisterSelected(AggregateID<CashRegister> ID, CashRegisterSelectionInfo Info) : AggregateEvent<CashRegister>(ID);
