/*
 * Event giving one tile of the grid named by ID new TileInfo and a ProductCatalog Product ID.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;

public record TileProductChanged(AggregateID<BC.ProductGrid.ProductGrid> ID, AggregateID<Tile> TileID, TileInfo TileInfo, AggregateID<BC.ProductCatalog.Product> ProductID) : AggregateEvent<BC.ProductGrid.ProductGrid>(ID);
