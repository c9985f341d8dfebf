namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog;

/// <summary>
/// Why a product or its catalog is not valid on a date.
/// </summary>
public enum ProductInvalidReason
{
	ProductDisabled,
	ProductNotYetValid,
	ProductNoLongerValid,
	ProductCatalogDisabled,
	ProductCatalogNotYetValid,
	ProductCatalogNoLongerValid
}
