using ALBELOR.ContextComponents.Shop.BC.Modification;
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

// ReSharper disable once CheckNamespace
namespace ALBELOR.ContextComponents.Shop.BC.Modification.Event
{
    /// <summary>
    /// Modification was opened (created).
    /// </summary>
    public record ModificationOpened(AggregateID<Modification> ID, BaseModificationInfo Info) : AggregateEvent<Modification>(ID);
    
    /// <summary>
    /// Modification was changed.
    /// </summary>
    public record ModificationChanged(AggregateID<Modification> ID, BaseModificationInfo Info) : AggregateEvent<Modification>(ID);

    /// <summary>
    /// Modification was enabled.
    /// </summary>
    public record ModificationEnabled(AggregateID<Modification> ID) : AggregateEvent<Modification>(ID);

    /// <summary>
    /// Modification was disabled.
    /// </summary>
    public record ModificationDisabled(AggregateID<Modification> ID) : AggregateEvent<Modification>(ID);

    /// <summary>
    /// Modification was closed (deleted).
    /// </summary>
    public record ModificationClosed(AggregateID<Modification> ID) : AggregateEvent<Modification>(ID);
}
