/*
 * Titled expiration rule whose date comes from applying its definitions in order.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ExpirationDate;

public record ExpirationDateInfo(string Title, IExpirationDefinition[] ExpirationDefinitions) : IInfo
{
	public void AssertValidInfo<T>(AggregateID<T> id)
	{
		ValidationHelper.AssertNotNullOrEmpty(Title, id, "title");

		ValidationHelper.AssertValidInfoArray(ExpirationDefinitions, 1, id);
	}

	public DateOnly GetExpirationDate(DateOnly startDate)
	{
		// Each definition receives the previous result, so order matters: RelativeYear(1, false)
		// then AbsoluteMonth(3, 1) turns a start in May of year Y into January 1 of Y+1, then
		// March 1 of Y+1.
		foreach (var def in ExpirationDefinitions)
			startDate = def.GetExpirationDate(startDate);

		return startDate;
	}
}
