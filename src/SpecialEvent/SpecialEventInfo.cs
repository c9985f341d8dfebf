/*
 * Immutable record holding every detail of a special event, carried whole by the open and edit
 * commands and events. Default supplies an empty starting value, and GetPropertyStrings gives the
 * ISearchable contract the event's text fields.
 */
using ALBELOR.ES;
using ALBELOR.Sys;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent;

public record SpecialEventInfo(
						LocalizableString Title,
						LocalizableString EventDescription,
						ProductPrice RegistrationFee,
						EventProduct[] Products,
						EventDay[] EventDays,
						int AllowedQuantity,
						string SiteIdentity,
						EventType EventType,
						EventManager[] EventManagers) : ITransferObject, ISearchable
{
	/// <summary>
	/// Blank texts, a zero gross price with an empty tax-rate ID, no products, days or managers,
	/// zero quantity and the Tandem type.
	/// </summary>
	public static SpecialEventInfo Default() =>
			new(LocalizableString.T(""),
				LocalizableString.T(""),
				new ProductPrice(ProductPriceDefinition.Gross,
								new AggregateID<TaxRate.TaxRate>(),
								decimal.Zero,
								decimal.Zero), 
			[],
			[],
			0, string.Empty,
			EventType.Tandem,
			[]);

	public IEnumerable<string> GetPropertyStrings()
	{
		// Yielding a LocalizableString as a string relies on an implicit conversion to string.
		yield return Title;
		yield return EventDescription;
		yield return SiteIdentity;
		yield return EventType.ToString();

		// Fee, products, days and quantity are left out; each manager adds four strings.
		foreach (var manager in EventManagers)
		{
			yield return manager.FirstName;
			yield return manager.LastName;
			yield return manager.EmailAddress;
			yield return manager.PhoneNumber;
		}
	}
}
