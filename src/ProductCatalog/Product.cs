using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog;

/// <summary>
/// A product of a product catalog; the info must be present.
/// </summary>
public record Product(ProductInfo ProductInfo) : IInfo
{
	public void AssertValidInfo<T>(AggregateID<T> id)
	{
		ValidationHelper.AssertNotNull(ProductInfo, id, "product info");
	}
}
