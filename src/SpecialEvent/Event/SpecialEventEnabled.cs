/*
 * Event naming only the ID; the projection clears that entry's disabled flag if present.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent.Event;

public record SpecialEventEnabled(AggregateID<SpecialEvent> ID) : AggregateEvent<SpecialEvent>(ID);
