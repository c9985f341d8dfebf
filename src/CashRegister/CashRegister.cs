/*
 * Validates cash register commands against two flags and yields the resulting events, while Apply
 * folds those events back into the flags. Registration marks the register as existing and removal
 * marks it closed. Each On method is an iterator, so its assertions run only when the caller
 * enumerates the result.
 */
using ALBELOR.ContextComponents.Shop.BC.CashRegister.Command;
using ALBELOR.ContextComponents.Shop.BC.CashRegister.Event;
using ALBELOR.ES;
using ALBELOR.MQ;

namespace ALBELOR.ContextComponents.Shop.BC.CashRegister;

/// <summary>
/// Aggregate for cash registers.
/// </summary>
public class CashRegister : AggregateRoot<CashRegister>
{
    #region CommandState
    /// <summary>
    /// Set only when a CashRegisterRegistered event is applied and never cleared.
    /// </summary>
    bool IsExisting;
    /// <summary>
    /// Set only when a CashRegisterRemoved event is applied; every command passes it to its
    /// assertion together with IsExisting.
    /// </summary>
    bool IsClosed;


    IEnumerable<IInfrastructureEvent> On(RegisterCashRegister cmd)
    {
        ValidationHelper.AssertNotDefaultDoesntExistAndNotClosed(cmd.ID, IsExisting, IsClosed);
        ValidationHelper.AssertValidInfo(cmd.ID, cmd.Register);

        yield return new CashRegisterRegistered(cmd.ID, cmd.Register);
    }


    IEnumerable<IInfrastructureEvent> On(ChangeCashRegister cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);
        ValidationHelper.AssertValidInfo(cmd.ID, cmd.Register);

        yield return new CashRegisterChanged(cmd.ID, cmd.Register);
    }


    IEnumerable<IInfrastructureEvent> On(RemoveCashRegister cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);

        yield return new CashRegisterRemoved(cmd.ID);
    }


    IEnumerable<IInfrastructureEvent> On(SelectCashRegister cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);

        // A null machine ID passes validation but yields no event, so nothing is recorded.
        if (cmd.MachineID is null)
            yield break;

        yield return new CashRegisterSelected(cmd.ID, new CashRegisterSelectionInfo(cmd.MachineID));
    }
    #endregion



    #region EventSourceState
    public override void Apply(IEvent @event)
    {
        switch (@event)
        {
            case CashRegisterRegistered:
                IsExisting = true;
                break;

            // Changed and Selected events alter no command state; they are listed only so the
            // default branch does not throw for them.
            case CashRegisterChanged:
                break;

            case CashRegisterRemoved:
                IsClosed = true;
                break;

            case CashRegisterSelected:
                break;

            default:
                // Any event type not listed above throws here.
                throw new NotImplementedException(); //should never happen
        }
    }
    #endregion
}
