using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;

/// <summary>
/// Aggregate event for the product grid set as the main grid.
/// </summary>
public record MainGridSet(AggregateID<BC.ProductGrid.ProductGrid> ID) : AggregateEvent<BC.ProductGrid.ProductGrid>(ID);
