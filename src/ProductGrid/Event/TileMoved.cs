/*
 * Event recording that one tile of the grid named by ID now sits at NewXPos and NewYPos.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;

public record TileMoved(AggregateID<BC.ProductGrid.ProductGrid> ID, AggregateID<Tile> TileID, int NewXPos, int NewYPos) : AggregateEvent<BC.ProductGrid.ProductGrid>(ID);
