using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ExpirationDate;

/// <summary>
/// A rule that computes an expiration date from a start date.
/// </summary>
public interface IExpirationDefinition : IInfo
{
	DateOnly GetExpirationDate(DateOnly startDate);
}
