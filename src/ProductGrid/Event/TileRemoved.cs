/*
 * Event naming one tile, by its Tile aggregate ID, as removed from the grid named by ID.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;

public record TileRemoved(AggregateID<BC.ProductGrid.ProductGrid> ID, AggregateID<Tile> TileID) : AggregateEvent<BC.ProductGrid.ProductGrid>(ID);
