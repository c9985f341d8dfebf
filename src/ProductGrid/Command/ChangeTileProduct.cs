/*
 * Same fields as AddTileProduct: target grid, tile ID, tile info and catalog product ID.
 */
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

/// <summary>
/// Record equality checks the runtime type, so this never equals an AddTileProduct.
/// </summary>
public record ChangeTileProduct( AggregateID<BC.ProductGrid.ProductGrid>             ID,
                                 AggregateID<Tile>               TileID,
                                 TileInfo                        TileInfo,
                                 AggregateID<Product>  ProductID ) : UserManagement.BC.AggregateCommand<BC.ProductGrid.ProductGrid>( ID );
