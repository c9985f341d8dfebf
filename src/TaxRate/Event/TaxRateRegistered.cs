/*
 * Event recording a tax rate's registration. TaxRateProjection adds a new entry from it and throws
 * on a duplicate id.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.TaxRate.Event;

public record TaxRateRegistered(
    AggregateID<Shop.BC.TaxRate.TaxRate> ID,
    TaxRateInfo TaxRateInfo)
    : AggregateEvent<Shop.BC.TaxRate.TaxRate>(ID)
{
}
