/*
 * Command asking the product catalog aggregate ID to replace product ProductID with Product.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Command;

public record ChangeProduct(AggregateID<ALBELOR.ContextComponents.Shop.BC.ProductCatalog.ProductCatalog> ID, AggregateID<Product> ProductID, Product Product) : AggregateCommand<ALBELOR.ContextComponents.Shop.BC.ProductCatalog.ProductCatalog>(ID);
