using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

/// <summary>
/// Removes the tile named by TileID from the grid identified by ID.
/// </summary>
public record RemoveTile( AggregateID<Domain.ProductGrid> ID,
                          AggregateID<Tile> TileID ) : UserManagement.BC.AggregateCommand<Domain.ProductGrid>( ID );
