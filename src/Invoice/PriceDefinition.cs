namespace ALBELOR.ContextComponents.Shop.BC.Invoice;

/// <summary>
/// Which of the amounts of a price was given; the other one is derived from it.
/// </summary>
public enum PriceDefinition
{
	None,
	Net,
	Gross
}
