/*
 * Price reductions of two kinds. An absolute one subtracts a fixed gross amount, and a relative
 * one multiplies the gross by one minus a fraction. Both keep the VAT percent.
 * ValueInfo.UseReduction dispatches on whether a value has a breakdown of sub-amounts, and reduces
 * each priced item through the abstract per-price method.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC;

public abstract record Reduction(decimal ReductionValue) : ITransferObject
{
    public abstract PriceInfo UseReduction(PriceInfo oldPrice);

    /// <summary>
    /// Keeps the item's title and replaces only its price.
    /// </summary>
    private PriceItem UseReduction(PriceItem oldPrice) => new(oldPrice.Title, UseReduction(oldPrice.PriceInfo));

    private PriceItem[] UseReduction(PriceItem[] oldPrices)
        => oldPrices.Select(UseReduction).ToArray();

    public ValueInfo UseReduction(ValueInfo valueInfo)
    {
        if (valueInfo.SubAmounts is not null)
        {
            var subAmounts = valueInfo.SubAmounts;

            // An absolute reduction adds a visible "Reduction" line that takes the amount off the
            // total once, never below zero, and leaves the other sub-amounts as they are; a
            // relative one reduces every sub-amount.
            if (this is AbsoluteReduction)
                return new ValueInfo(subAmounts.Append(new PriceItem(LocalizableString.T("Reduction","Reduktion"), PriceInfo.FromGross(-Math.Min(ReductionValue, valueInfo.Amount.GrossAmount)))).ToArray());

            return new ValueInfo(UseReduction(subAmounts));
        }

        // With no breakdown, the whole amount is reduced directly.
        return new ValueInfo(UseReduction(valueInfo.Amount));
    }
}

public record AbsoluteReduction(decimal ReductionValue) : Reduction(ReductionValue)
{
    /// <summary>
    /// Clamped at zero. A 50 reduction turns 80 gross into 30, and 30 gross into 0.
    /// </summary>
    public override PriceInfo UseReduction(PriceInfo oldPrice) => PriceInfo.FromGross(
        Math.Max(0, oldPrice.GrossAmount - ReductionValue),
        oldPrice.VatPercent
    );

    /// <summary>
    /// Two decimals, so 12.5 prints as "12.50".
    /// </summary>
    public override string ToString() => ReductionValue.ToString("N2");

    public static AbsoluteReduction Default => new(0);
}

public record RelativeReduction(decimal ReductionValue) : Reduction(ReductionValue)
{
    /// <summary>
    /// ReductionValue is a fraction. With 0.2, a gross of 50 becomes 50 × 0.8 = 40.
    /// </summary>
    public override PriceInfo UseReduction(PriceInfo oldPrice) => PriceInfo.FromGross(
        oldPrice.GrossAmount * (1 - ReductionValue),
        oldPrice.VatPercent
    );

    /// <summary>
    /// A relative 0.2 prints as "0.20", not as a percentage.
    /// </summary>
    public override string ToString() => ReductionValue.ToString("N2");
}
