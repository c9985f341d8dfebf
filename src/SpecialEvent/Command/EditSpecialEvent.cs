/*
 * Command carrying a special event's aggregate ID together with a complete replacement
 * SpecialEventInfo.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent.Command;

public record EditSpecialEvent(AggregateID<SpecialEvent> ID, SpecialEventInfo Info) : AggregateCommand<SpecialEvent>(ID);
