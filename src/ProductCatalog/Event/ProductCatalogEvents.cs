using ALBELOR.ES;

using ALBELOR.ContextComponents.UserManagement.BC; // AggregateEvent<>

namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Event;



/// <summary>
/// ProductCatalogAdded
/// </summary>
public record ProductCatalogAdded(AggregateID<ProductCatalog> ID, ProductCatalogInfo Info) : AggregateEvent<ProductCatalog>(ID);


/// <summary>
/// ProductCatalogChanged
/// </summary>
public record ProductCatalogChanged(AggregateID<ProductCatalog> ID, ProductCatalogInfo Info) : AggregateEvent<ProductCatalog>(ID);



/// <summary>
/// ProductCatalogDisabled
/// </summary>
public record ProductCatalogDisabled(AggregateID<ProductCatalog> ID) : AggregateEvent<ProductCatalog>(ID);

/// <summary>
/// ProductCatalogEnabled
/// </summary>
public record ProductCatalogEnabled(AggregateID<ProductCatalog> ID) : AggregateEvent<ProductCatalog>(ID);



/// <summary>
/// ProductAdded
/// </summary>
public record ProductAdded(AggregateID<ProductCatalog> ID, AggregateID<Product> ProductID, Product Product) : AggregateEvent<ProductCatalog>(ID);


/// <summary>
/// ProductChanged
/// </summary>
public record ProductChanged(AggregateID<ProductCatalog> ID, AggregateID<Product> ProductID, Product Product) : AggregateEvent<ProductCatalog>(ID);


/// <summary>
/// ProductDisabled
/// </summary>
public record ProductDisabled(AggregateID<ProductCatalog> ID, AggregateID<Product> ProductID) : AggregateEvent<ProductCatalog>(ID);

/// <summary>
/// ProductEnabled
/// </summary>
public record ProductEnabled(AggregateID<ProductCatalog> ID, AggregateID<Product> ProductID) : AggregateEvent<ProductCatalog>(ID);
