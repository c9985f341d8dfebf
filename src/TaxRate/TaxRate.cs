using ALBELOR.ContextComponents.Shop.BC.TaxRate.Command;
using ALBELOR.ContextComponents.Shop.BC.TaxRate.Event;
using ALBELOR.ES;
using ALBELOR.MQ;

namespace ALBELOR.ContextComponents.Shop.BC.TaxRate;

/// <summary>
/// Aggregate for tax rates.
/// </summary>
public class TaxRate : AggregateRoot<TaxRate>
{
    #region CommandState
    /// <summary>
    /// There is no removal, so a tax rate is never closed.
    /// </summary>
    bool IsExisting;


    /// <summary>
    /// Registration requires an ID that has not yet existed; the info must pass its own validation
    /// before the event is emitted.
    /// </summary>
    IEnumerable<IInfrastructureEvent> On(RegisterTaxRate cmd)
    {
        ValidationHelper.AssertNotDefaultDoesntExistAndNotClosed(cmd.ID, IsExisting);
        ValidationHelper.AssertValidInfo(cmd.ID, cmd.TaxRateInfo);

        yield return new TaxRateRegistered(cmd.ID, cmd.TaxRateInfo);
    }


    IEnumerable<IInfrastructureEvent> On(ChangeTaxRate cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting);
        ValidationHelper.AssertValidInfo(cmd.ID, cmd.TaxRateInfo);

        yield return new TaxRateChanged(cmd.ID, cmd.TaxRateInfo);
    }
    #endregion



    #region EventSourceState
    public override void Apply(IEvent @event)
    {
        switch (@event)
        {
            case TaxRateRegistered:
                IsExisting = true;
                break;

            case TaxRateChanged:
                break;

            // Every event type this aggregate emits must have a case here, even if it changes no
            // state.
            default:
                throw new NotImplementedException();
        }
    }
    #endregion
}
