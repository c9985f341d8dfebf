/*
 * Command carrying only the aggregate ID of the special event to enable.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent.Command;

public record EnableSpecialEvent(AggregateID<SpecialEvent> ID) : AggregateCommand<SpecialEvent>(ID);
