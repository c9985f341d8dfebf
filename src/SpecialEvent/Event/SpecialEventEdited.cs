/*
 * Event with ID and full info; the projection replaces that entry but keeps its disabled flag.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent.Event;

public record SpecialEventEdited(AggregateID<SpecialEvent> ID, SpecialEventInfo Info) : AggregateEvent<SpecialEvent>(ID);
