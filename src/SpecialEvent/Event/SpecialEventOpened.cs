/*
 * Event with ID and full info; the projection adds the entry and registers new managers.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent.Event;

public record SpecialEventOpened(AggregateID<SpecialEvent> ID, SpecialEventInfo Info) : AggregateEvent<SpecialEvent>(ID);
