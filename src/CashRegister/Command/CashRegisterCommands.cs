/*
 * Commands addressed to a CashRegister aggregate by its ID, to register, change, remove or select
 * it. Each passes its ID on to the AggregateCommand base.
 */
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.CashRegister.Command
{
    public record RegisterCashRegister(ALBELOR.ES.AggregateID<CashRegister> ID, CashRegisterInfo Register)
        : AggregateCommand<CashRegister>(ID);

    public record ChangeCashRegister(ALBELOR.ES.AggregateID<CashRegister> ID, CashRegisterInfo Register)
        : AggregateCommand<CashRegister>(ID);

    public record RemoveCashRegister(ALBELOR.ES.AggregateID<CashRegister> ID)
        : AggregateCommand<CashRegister>(ID);

    /// <summary>
    /// Pairs the register with the given machine identifier string.
    /// </summary>
    public record SelectCashRegister(ALBELOR.ES.AggregateID<CashRegister> ID,
                                     string MachineID)
        : AggregateCommand<CashRegister>(ID);
}
