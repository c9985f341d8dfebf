/*
 * Immutable command aimed at one product grid, pairing a tile ID and tile info with a catalog
 * product ID.
 */
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

/// <summary>
/// Only ID is passed to the base command.
/// </summary>
public record AddTileProduct( AggregateID<BC.ProductGrid.ProductGrid>             ID,
                              AggregateID<Tile>               TileID,
                              TileInfo                        TileInfo,
                              AggregateID<Product>  ProductID ) : UserManagement.BC.AggregateCommand<BC.ProductGrid.ProductGrid>( ID );
