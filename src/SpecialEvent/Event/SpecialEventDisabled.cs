/*
 * Event naming only the special event's ID; the projection sets that entry's disabled flag.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent.Event;

public record SpecialEventDisabled(AggregateID<SpecialEvent> ID) : AggregateEvent<SpecialEvent>(ID);
