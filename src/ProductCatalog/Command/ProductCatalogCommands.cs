using ALBELOR.ES;

using ALBELOR.ContextComponents.UserManagement.BC; // AggregateCommand<>


namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Command;


/// <summary>
/// AddProductCatalog
/// </summary>
public record AddProductCatalog(AggregateID<ProductCatalog> ID, ProductCatalogInfo Info) : AggregateCommand<ProductCatalog>(id: ID, permission: null);


/// <summary>
/// ChangeProductCatalog
/// </summary>
public record ChangeProductCatalog(AggregateID<ProductCatalog> ID, ProductCatalogInfo Info) : AggregateCommand<ProductCatalog>(id: ID, permission: null);


/// <summary>
/// DisableProductCatalog
/// </summary>
public record DisableProductCatalog(AggregateID<ProductCatalog> ID) : AggregateCommand<ProductCatalog>(id: ID, permission: null);

/// <summary>
/// EnableProductCatalog
/// </summary>
public record EnableProductCatalog(AggregateID<ProductCatalog> ID) : AggregateCommand<ProductCatalog>(id: ID, permission: null);
