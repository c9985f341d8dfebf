using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog;

/// <summary>
/// Price of a product: the definition says whether Gross or Net is the given amount; the tax rate
/// is looked up by its ID.
/// </summary>
public record ProductPrice(ProductPriceDefinition ProductPriceDefinition, AggregateID<TaxRate.TaxRate> TaxRateID, decimal Gross, decimal Net) : ITransferObject;
