using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Modification.Command;

/// <summary>
/// Aggregate command for changing the modification.
/// </summary>
public record ChangeModification(AggregateID<Modification> ID, BaseModificationInfo Info) : AggregateCommand<Modification>(ID);
