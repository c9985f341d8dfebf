namespace ALBELOR.ContextComponents.Shop.BC.Discount
{
    using System.Linq;
    using ALBELOR.ES;
    using Order;
    using ProductCatalog;

    /// <summary>
    ///     すべてのものに適用される割引対象を表す<see cref="IDiscountRestriction"/>
    /// </summary>
    public record DiscountEverything : IDiscountRestriction
    {
        /// <inheritdoc />
        public bool IsDiscountable( OrderItem orderItem ) => true;
    }

    /// <summary>
    ///     割引対象商品を指定する<see cref="IDiscountRestriction"/>
    /// </summary>
    public record DiscountProductRestriction(DiscountableProduct[] Products) : IDiscountRestriction
    {
        /// <inheritdoc />
        public bool IsDiscountable( OrderItem orderItem ) => Products.Any(p => p.ProductID == orderItem.ProductID && p.OptionsDiscountable(orderItem));
    }

    /// <summary>
    ///     割引対象商品（オプション格子）を指定する
    /// </summary>
    public record DiscountableProduct(AggregateID<Product> ProductID) {
        /// <summary>
        ///     オプションが割引対象かどうかを取得する
        /// </summary>
        public virtual bool OptionsDiscountable( OrderItem orderItem ) => true;
    }
}
