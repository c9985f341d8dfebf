/*
 * Restricts a discount to order items whose product's catalog, looked up in the product catalog
 * projection, is one of the listed catalogs.
 */
namespace ALBELOR.ContextComponents.Shop.BC.Discount
{
    using System;
    using System.Linq;
    using System.Text.Json.Serialization;
    using ALBELOR.ES;
    using ALBELOR.Sys;
    using Order;
    using ProductCatalog;

    /// <summary>
    ///     割引対象の商品カタログを指定する<see cref="IDiscountRestriction"/>
    /// </summary>
    public record DiscountProductCatalogRestriction(AggregateID<ProductCatalog>[] ProductCatalogs) : IDiscountRestriction
    {
        /// <inheritdoc />
        public bool IsDiscountable( OrderItem orderItem ) {
            // A null projection entry for the product yields the default catalog ID, which matches
            // only if the array lists that ID.
            var catalogID = Projection<ProductCatalogProjection>.Instance[orderItem.ProductID]?.ProductCatalogID ?? default;
            return ProductCatalogs.Contains(catalogID);
        }
    }
}
