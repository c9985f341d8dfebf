/*
 * Infrastructure event carrying only the ID of an order.
 */
#nullable enable
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

public record ReservationConfirmed(AggregateID<Order> ID)
    : InfrastructureEvent<Order>(ID) { }
