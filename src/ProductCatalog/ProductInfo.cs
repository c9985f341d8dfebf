using ALBELOR.ES;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog;

/// <summary>
/// Title, validity period (a null bound is open) and the sub-products of a product.
/// </summary>
public record ProductInfo(LocalizableString Title, DateOnly? Begin, DateOnly? End, AggregateID<Product>[] SubProducts) : ITransferObject;
