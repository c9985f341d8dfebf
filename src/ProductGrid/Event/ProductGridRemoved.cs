using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;

/// <summary>
/// Aggregate event for removed product grids.
/// </summary>
public record ProductGridRemoved(AggregateID<BC.ProductGrid.ProductGrid> ID) : AggregateEvent<BC.ProductGrid.ProductGrid>(ID);
