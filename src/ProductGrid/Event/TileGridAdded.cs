/*
 * Event on the grid named by ID, recording a tile, with its TileInfo, that refers to a second
 * grid, AddedGridID.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;

public record TileGridAdded(AggregateID<BC.ProductGrid.ProductGrid> ID, AggregateID<BC.ProductGrid.ProductGrid> AddedGridID,
  AggregateID<Tile> TileID, TileInfo TileInfo) : AggregateEvent<BC.ProductGrid.ProductGrid>(ID);
