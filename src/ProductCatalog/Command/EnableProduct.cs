/*
 * Command asking the product catalog aggregate ID to enable the product ProductID.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Command;

public record EnableProduct(AggregateID<ALBELOR.ContextComponents.Shop.BC.ProductCatalog.ProductCatalog> ID, AggregateID<Product> ProductID) : AggregateCommand<ALBELOR.ContextComponents.Shop.BC.ProductCatalog.ProductCatalog>(ID);
