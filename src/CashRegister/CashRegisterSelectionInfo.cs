using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.CashRegister;

/// <summary>
/// Transfer object for selected cash register.
/// </summary>
/// <param name="MachineID">Physical machine ID of a booster computer for example.</param>
public record struct CashRegisterSelectionInfo(string MachineID) : ITransferObject;
