/*
 * Pairs a product ID with an overridable options check used by DiscountProductRestriction, and
 * defines a fee restriction that accepts every order item.
 */
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Modification
{
    public record DiscountableProduct(AggregateID<Product> ProductID)
    {
        /// <summary>
        /// The base version accepts any options, and derived records can narrow it.
        /// </summary>
        public virtual bool OptionsDiscountable(OrderItem orderItem) => true;
    }

    /// <summary>
    /// Fees without fee modification restriction - everything is feeable.
    /// </summary>
    public record FeeWithoutRestriction : IModificationRestriction
    {
        public bool IsModifyable(OrderItem orderItem) => true;
    }
}
