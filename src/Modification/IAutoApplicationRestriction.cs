using ALBELOR.ES;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Modification;

/// <summary>
/// Decides whether a modification may be applied automatically at a given local time.
/// </summary>
public interface IAutoApplicationRestriction : ITransferObject
{
	bool IsModifyable(LocalDateTime dateTime);
}
