using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Modification;

/// <summary>
/// Decides which order items a modification applies to.
/// </summary>
public interface IModificationRestriction : ITransferObject
{
	bool IsModifyable(OrderItem orderItem);
}
