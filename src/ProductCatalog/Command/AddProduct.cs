/*
 * Command asking the product catalog aggregate ID to add Product under ProductID.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Command;

public record AddProduct(AggregateID<ALBELOR.ContextComponents.Shop.BC.ProductCatalog.ProductCatalog> ID, AggregateID<Product> ProductID, Product Product) : AggregateCommand<ALBELOR.ContextComponents.Shop.BC.ProductCatalog.ProductCatalog>(ID);
