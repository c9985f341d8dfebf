/*
 * Command to register a new tax rate with its TaxRateInfo under the given aggregate id.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.TaxRate.Command;

public record RegisterTaxRate(
    AggregateID<Shop.BC.TaxRate.TaxRate> ID,
    TaxRateInfo TaxRateInfo)
    : AggregateCommand<Shop.BC.TaxRate.TaxRate>(ID);
