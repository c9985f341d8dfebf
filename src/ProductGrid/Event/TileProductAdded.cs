using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;

/// <summary>
/// A tile pointing to a catalogue product was added at the position and size in TileInfo.
/// </summary>
public record TileProductAdded(AggregateID<BC.ProductGrid.ProductGrid> ID, AggregateID<Tile> TileID, TileInfo TileInfo, AggregateID<BC.ProductCatalog.Product> ProductID) : AggregateEvent<BC.ProductGrid.ProductGrid>(ID);
