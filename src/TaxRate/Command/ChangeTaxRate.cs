/*
 * Command to replace the TaxRateInfo of the tax rate with the given aggregate id.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.TaxRate.Command;

public record ChangeTaxRate(
    AggregateID<Shop.BC.TaxRate.TaxRate> ID,
    TaxRateInfo TaxRateInfo)
    : AggregateCommand<Shop.BC.TaxRate.TaxRate>(ID);
