using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent.Command;

/// <summary>
/// Command to make an enabled event unusable.
/// </summary>
public record DisableSpecialEvent(AggregateID<SpecialEvent> ID) : AggregateCommand<SpecialEvent>(ID);
