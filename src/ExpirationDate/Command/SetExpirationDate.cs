/*
 * Command carrying new expiration date info and default flags for one expiration date aggregate.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ExpirationDate.Command;

public record SetExpirationDate(AggregateID<ExpirationDate> ID, ExpirationDateInfo 
	Info, DefaultSetting DefaultSetting):AggregateCommand<ExpirationDate>(ID, null);
