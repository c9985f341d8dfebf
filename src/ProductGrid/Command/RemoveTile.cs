/*
 * Command naming one product grid and a tile in it, with no further data.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

public record RemoveTile( AggregateID<BC.ProductGrid.ProductGrid> ID,
                          AggregateID<Tile> TileID ) : UserManagement.BC.AggregateCommand<BC.ProductGrid.ProductGrid>( ID );
