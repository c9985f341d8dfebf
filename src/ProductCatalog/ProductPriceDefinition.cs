namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog;

/// <summary>
/// Which amount of a product price is given.
/// </summary>
public enum ProductPriceDefinition
{
	Gross,
	Net
}
