/*
 * Event recording that a tax rate's TaxRateInfo was replaced. TaxRateProjection overwrites its
 * entry from it.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.TaxRate.Event;

public record TaxRateChanged(
    AggregateID<Shop.BC.TaxRate.TaxRate> ID,
    TaxRateInfo TaxRateInfo)
    : AggregateEvent<Shop.BC.TaxRate.TaxRate>(ID)
{
}
