using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// <see cref="Client"/> requested restoration of a canceled <see cref="Event.Order"/>.
/// </summary>
internal record CanceledOrderRestorationRequested(AggregateID<Order> ID) : AggregateEvent<Order>(ID);
