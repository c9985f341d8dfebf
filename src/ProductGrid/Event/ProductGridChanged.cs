using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;

/// <summary>
/// Aggregate event for changed product grids.
/// </summary>
public record ProductGridChanged(AggregateID<BC.ProductGrid.ProductGrid> ID, GridInfo GridInfo) : AggregateEvent<BC.ProductGrid.ProductGrid>(ID);
