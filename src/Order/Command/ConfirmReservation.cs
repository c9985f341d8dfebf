/*
 * Command record carrying only the target order's ID.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command;

public record ConfirmReservation(AggregateID<Order> ID) : AggregateCommand<Order>( ID, null );
