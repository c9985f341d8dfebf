using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Modification.Command;

/// <summary>
/// Aggregate command for disabling the modification.
/// </summary>
public record DisableModification(AggregateID<Modification> ID) : AggregateCommand<Modification>(ID);
