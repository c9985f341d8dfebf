/*
 * Command naming a tile in one product grid and new X and Y positions for it.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

/// <summary>
/// The record itself accepts any int value, including negatives.
/// </summary>
public record MoveTile( AggregateID<BC.ProductGrid.ProductGrid> ID,
                        AggregateID<Tile>               TileID,
                        int                             NewXPos,
                        int                             NewYPos ) : UserManagement.BC.AggregateCommand<BC.ProductGrid.ProductGrid>( ID );
