using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Modification.Command;

/// <summary>
/// Aggregate command for closing the modification.
/// </summary>
public record CloseModification(AggregateID<Modification> ID) : AggregateCommand<Modification>(ID);
