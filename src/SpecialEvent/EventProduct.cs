/*
 * Links a catalog product to a special event with its quantity, include option and alternative
 * texts. It also checks that the product details are valid.
 */
using ALBELOR.ES;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent
{
    public record EventProduct(
        AggregateID<ProductCatalog.Product> ProductID,
        IncludeOption IncludeOption,
        int Quantity,
        LocalizableString AlternativeTitle,
        LocalizableString AlternativeDesription,
        bool UsesFixedQuantity) : IInfo, ITransferObject
    {
        /// <summary>
        /// Throws when ProductID is default or no include option is chosen; the aggregate id is
        /// used only to label the error.
        /// </summary>
        public void AssertValidInfo<T>(AggregateID<T> id)
        {
            ValidationHelper.AssertNotDefault(ProductID, "product");
            if (IncludeOption == IncludeOption.None)
                throw new BCException<T>("choose an include option", id);
        }
    }
}
