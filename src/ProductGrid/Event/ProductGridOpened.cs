using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;

/// <summary>
/// Aggregate event for opened product grids.
/// </summary>
public record ProductGridOpened(AggregateID<BC.ProductGrid.ProductGrid> ID, GridInfo GridInfo) : AggregateEvent<BC.ProductGrid.ProductGrid>(ID);
