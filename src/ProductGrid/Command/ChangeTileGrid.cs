using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

/// <summary>
/// Repoints an existing tile at a nested grid; AddedGridID is the target grid, ID the grid being
/// edited.
/// </summary>
public record ChangeTileGrid( AggregateID<Domain.ProductGrid> ID,
                              AggregateID<Domain.ProductGrid> AddedGridID,
                              AggregateID<Tile> TileID,
                              TileInfo TileInfo ) : UserManagement.BC.AggregateCommand<Domain.ProductGrid>( ID );
