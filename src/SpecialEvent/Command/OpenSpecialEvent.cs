/*
 * Command carrying a new special event's aggregate ID and its initial SpecialEventInfo.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent.Command;

public record OpenSpecialEvent(AggregateID<SpecialEvent> ID, SpecialEventInfo Info) : AggregateCommand<SpecialEvent>(ID);
