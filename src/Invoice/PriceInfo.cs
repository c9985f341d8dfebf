/*
 * A money value holding gross, net and VAT amounts and how the price was defined. The factory
 * methods round the given side to cents, derive the other side from the VAT rate, and set VAT to
 * the difference between them. Product prices take their rate from the tax rate projection.
 * Addition, multiplication and division combine values and round each component separately, and
 * the Sum extension folds a sequence with addition.
 */
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ContextComponents.Shop.BC.TaxRate;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Invoice;

public record PriceInfo : ITransferObject
{
	public decimal GrossAmount { get; }

	public decimal NetAmount { get; }

	/// <summary>
	/// The rate is a fraction, so 0.19 means 19%. The factories multiply or divide by 1 +
	/// vatPercent.
	/// </summary>
	public decimal VatPercent { get; }

	public decimal VatAmount { get; }

	public PriceDefinition PriceDefinition { get; }

	public PriceInfo(decimal grossAmount,
									 decimal netAmount,
									 decimal vatPercent,
									 decimal vatAmount,
									 PriceDefinition priceDefinition)
	{
		// Only the rate is checked here; negative amounts are accepted.
		if (vatPercent < 0)
			throw new ArgumentException("VAT cannot be negative");

		GrossAmount = grossAmount;
		NetAmount = netAmount;
		VatPercent = vatPercent;
		VatAmount = vatAmount;
		PriceDefinition = priceDefinition;
	}

	/// <summary>
	/// Returns a new instance on each access.
	/// </summary>
	public static PriceInfo Zero =>
		new(0, 0, 0, 0, PriceDefinition.None);

	/// <summary>
	/// Example: 2.345 rounds to 2.35, and -2.345 rounds to -2.35.
	/// </summary>
	public static decimal MoneyRounding(decimal value) =>
		Math.Round(value, 2, MidpointRounding.AwayFromZero);

	/// <summary>
	/// decimal.Parse reads the string using the current culture.
	/// </summary>
	public static decimal MoneyRoundingFromString(string s) =>
		MoneyRounding(decimal.Parse(s));

	public static PriceInfo FromNet(decimal netAmount, decimal vatPercent)
	{
		netAmount = MoneyRounding(netAmount);
		// Example: net 10.00 at 0.19 gives gross 11.90 and VAT 1.90.
		var grossAmount = MoneyRounding(netAmount * (1 + vatPercent));
		return FromGrossAndNet(grossAmount, netAmount, vatPercent, PriceDefinition.Net);
	}

	public static PriceInfo FromGross(decimal grossAmount, decimal vatPercent = 0)
	{
		grossAmount = MoneyRounding(grossAmount);
		// Example: gross 10.00 at 0.19 gives net 8.40 (8.4034 rounded) and VAT 1.60.
		var netAmount = MoneyRounding(grossAmount / (1 + vatPercent));
		return FromGrossAndNet(grossAmount, netAmount, vatPercent, PriceDefinition.Gross);
	}

	public static PriceInfo FromProductPrice(ProductPrice productPrice)
	{
		if (productPrice == null)
			return Zero;

		var entry = TaxRateProjection.Instance[productPrice.TaxRateID];
		// A null entry falls back to rate 0, which makes gross equal net.
		var vatRate = entry is { } ? entry.TaxRateInfo.TaxRate : 0;

		return productPrice.ProductPriceDefinition switch
		{
			ProductPriceDefinition.Gross => FromGross(productPrice.Gross, vatRate),
			ProductPriceDefinition.Net => FromNet(productPrice.Net, vatRate),
			_ => throw new NotImplementedException(),
		};
	}

	private static PriceInfo FromGrossAndNet(decimal grossAmount,
																					 decimal netAmount,
																					 decimal vatPercent,
																					 PriceDefinition priceDefinition)
	{
		// VAT is computed from the already rounded amounts, so gross always equals net plus VAT
		// for values built here.
		var vatAmount = grossAmount - netAmount;
		return new(grossAmount, netAmount, vatPercent, vatAmount, priceDefinition);
	}

	public static PriceInfo operator +(PriceInfo price1, PriceInfo price2)
	{
		if (price1 == null || price2 == null)
			return price1 ?? price2 ?? Zero;

		var grossAmount = price1.GrossAmount + price2.GrossAmount;
		var netAmount = price1.NetAmount + price2.NetAmount;
		var vatAmount = price1.VatAmount + price2.VatAmount;
		// If the rates differ, the result's rate is 0. Because the sum mixes definitions, it is
		// marked None.
		var vatPercent = price1.VatPercent == price2.VatPercent ? price1.VatPercent : 0;
		return new(grossAmount, netAmount, vatPercent, vatAmount, PriceDefinition.None);
	}

	public static PriceInfo operator *(PriceInfo price, decimal quantity)
	{
		if (price == null)
			return Zero;

		return new(MoneyRounding(price.GrossAmount * quantity),
							 MoneyRounding(price.NetAmount * quantity),
							 price.VatPercent,
							 MoneyRounding(price.VatAmount * quantity),
							 price.PriceDefinition);
	}

	/// <summary>
	/// Example: 1.19/1.00/0.19 divided by 3 gives 0.40, 0.33 and 0.06, so gross no longer equals
	/// net plus VAT. A quantity of zero throws DivideByZeroException.
	/// </summary>
	public static PriceInfo operator /(PriceInfo price, decimal quantity) =>
		price == null
			? Zero
			: new(MoneyRounding(price.GrossAmount / quantity),
						MoneyRounding(price.NetAmount / quantity),
						price.VatPercent,
						MoneyRounding(price.VatAmount / quantity),
						price.PriceDefinition);
}

public static class PriceInfoExtension
{
	public static PriceInfo Sum(this IEnumerable<PriceInfo> prices) =>
		prices.Aggregate(null as PriceInfo, (sum, price) => sum + price) ?? PriceInfo.Zero;
}
