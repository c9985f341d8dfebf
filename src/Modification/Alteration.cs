using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Modification;

/// <summary>
/// Base for alterations of a price by a modification: a discount lowers it, a fee raises it.
/// </summary>
public abstract record Alteration : ITransferObject
{
	public abstract PriceInfo UseAlteration(PriceInfo price);
}

/// <summary>
/// Alters a price by a fixed gross amount, as AbsoluteReduction does. A discount is clamped at zero
/// so a price never goes negative; a fee adds the amount. VAT percent is kept.
/// </summary>
public record AbsoluteAlteration(ModificationType Type, decimal AlterationValue) : Alteration
{
	public override PriceInfo UseAlteration(PriceInfo price) => Type == ModificationType.Fee
		? PriceInfo.FromGross(price.GrossAmount + AlterationValue, price.VatPercent)
		: new AbsoluteReduction(AlterationValue).UseReduction(price);

	public static AbsoluteAlteration Default(ModificationType type) => new(type, 0);
}
