/*
 * Immutable command aimed at one product grid, carrying a second grid ID plus a tile ID and its
 * info.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

public record AddTileGrid( AggregateID<BC.ProductGrid.ProductGrid> ID,
                           AggregateID<BC.ProductGrid.ProductGrid> AddedGridID,
                           AggregateID<Tile> TileID,
                           TileInfo          TileInfo ) : UserManagement.BC.AggregateCommand<BC.ProductGrid.ProductGrid>( ID );
