/*
 * Restrictions that decide, for each order item, whether a discount modification applies to it: by
 * the product's catalog, for every item, or by a listed product whose options qualify.
 */
using ALBELOR.ContextComponents.Shop.BC.Modification;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Modification
{
    public record DiscountProductCatalogRestriction(AggregateID<ProductCatalog.ProductCatalog>[] ProductCatalogs) : IModificationRestriction
    {
        public bool IsModifyable(OrderItem orderItem)
        {
            // A product missing from the catalog projection falls back to the default catalog ID,
            // so it matches only if the list contains that default.
            var catalogID =
                Projection<ProductCatalogProjection>.Instance[orderItem.ProductID]?.ProductCatalogID ?? default;
            return ProductCatalogs.Contains(catalogID);
        }
    }

    /// <summary>
    /// Discount everything.
    /// </summary>
    public record DiscountEverything : IModificationRestriction
    {
        public bool IsModifyable(OrderItem orderItem) => true;
    }

    public record DiscountProductRestriction(DiscountableProduct[] Products) : IModificationRestriction
    {
        public bool IsModifyable(OrderItem orderItem)
            => Products.Any(p => p.ProductID == orderItem.ProductID && p.OptionsDiscountable(orderItem));
    }
}
