using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Modification.Command;

/// <summary>
/// Aggregate command for enabling the modification.
/// </summary>
public record EnableModification(AggregateID<Modification> ID) : AggregateCommand<Modification>(ID);
