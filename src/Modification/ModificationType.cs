namespace ALBELOR.ContextComponents.Shop.BC.Modification;

/// <summary>
/// Whether a modification lowers a price (discount) or raises it (fee).
/// </summary>
public enum ModificationType
{
	Discount,
	Fee
}
