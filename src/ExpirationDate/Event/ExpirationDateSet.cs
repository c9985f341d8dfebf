/*
 * Event recording an expiration date's new info and default flags, which the projection applies to
 * its entries.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ExpirationDate.Event;

public record ExpirationDateSet(AggregateID<ExpirationDate> ID,
	ExpirationDateInfo Info, DefaultSetting DefaultSetting):AggregateEvent<ExpirationDate>(ID);
