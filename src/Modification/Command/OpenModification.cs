using ALBELOR.ContextComponents.Shop.BC.Modification;
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Modification.Command
{
    /// <summary>
    /// Open modification.
    /// </summary>
    public record OpenModification(AggregateID<Modification> ID, BaseModificationInfo Info)
        : AggregateCommand<Modification>(ID);
}
