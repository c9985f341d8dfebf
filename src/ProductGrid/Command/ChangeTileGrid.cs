/*
 * Same fields as AddTileGrid, but a distinct record type, so equal values in the two never compare
 * equal.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

public record ChangeTileGrid( AggregateID<BC.ProductGrid.ProductGrid> ID,
                              AggregateID<BC.ProductGrid.ProductGrid> AddedGridID,
                              AggregateID<Tile> TileID,
                              TileInfo TileInfo ) : UserManagement.BC.AggregateCommand<BC.ProductGrid.ProductGrid>( ID );
