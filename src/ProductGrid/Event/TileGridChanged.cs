/*
 * Event on the grid named by ID with the same fields as TileGridAdded, giving a grid-linked tile
 * new TileInfo.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;

public record TileGridChanged(AggregateID<BC.ProductGrid.ProductGrid> ID, AggregateID<BC.ProductGrid.ProductGrid> AddedGridID,
  AggregateID<Tile> TileID, TileInfo TileInfo) : AggregateEvent<BC.ProductGrid.ProductGrid>(ID);
