/*
 * Checks PriceInfo's money arithmetic: cent rounding, prices built from a net or gross base at a
 * VAT rate, summing, and scaling. Each test builds prices with the static factories or operators
 * and compares the gross, net and VAT amounts, the kept rate and the price definition.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using Xunit;

namespace Shop.BC.Tests;

public class PriceInfoTests
{
    /// <summary>
    /// Orders the amounts as gross, net, VAT so one tuple literal can be compared in a single
    /// assertion.
    /// </summary>
    private static (decimal, decimal, decimal) Amounts(PriceInfo p) => (p.GrossAmount, p.NetAmount, p.VatAmount);

    [Fact]
    public void MoneyIsRoundedToCentsWithMidpointsAwayFromZero()
    {
        Assert.Equal(2.35m, PriceInfo.MoneyRounding(2.345m));
        Assert.Equal(-2.35m, PriceInfo.MoneyRounding(-2.345m));
        // Expects 2.34, so 2.3449 is not first rounded to 2.345 and then up.
        Assert.Equal(2.34m, PriceInfo.MoneyRoundingFromString("2.3449"));
    }

    [Fact]
    public void FromNetAndFromGrossRoundTheirBaseFirstAndDeriveTheOther()
    {
        var net = PriceInfo.FromNet(10.004m, 0.19m);
        Assert.Equal((11.90m, 10.00m, 1.90m), Amounts(net));
        Assert.Equal(PriceDefinition.Net, net.PriceDefinition);

        var gross = PriceInfo.FromGross(11.905m, 0.19m);
        // 11.905 rounds to 11.91, net is 11.91 / 1.19 ≈ 10.008, which rounds to 10.01, and VAT is
        // the 1.90 left over.
        Assert.Equal((11.91m, 10.01m, 1.90m), Amounts(gross));
        Assert.Equal(PriceDefinition.Gross, gross.PriceDefinition);
        Assert.Equal((5m, 5m, 0m), Amounts(PriceInfo.FromGross(5m)));
    }

    [Fact]
    public void SumKeepsACommonRateAndDropsMixedRates()
    {
        var same = new[] { PriceInfo.FromGross(11.90m, 0.19m), PriceInfo.FromGross(23.80m, 0.19m) }.Sum();
        Assert.Equal((35.70m, 30.00m, 5.70m, 0.19m), (same.GrossAmount, same.NetAmount, same.VatAmount, same.VatPercent));

        var mixed = PriceInfo.FromGross(11.90m, 0.19m) + PriceInfo.FromNet(10m, 0.07m);
        // 11.90 gross at 19% plus 10.70 gross at 7% gives 22.60 in all, but the rates differ, so
        // no rate or definition survives.
        Assert.Equal((22.60m, 20.00m, 2.60m), Amounts(mixed));
        Assert.Equal((0m, PriceDefinition.None), (mixed.VatPercent, mixed.PriceDefinition));
        Assert.Equal(PriceInfo.Zero, Array.Empty<PriceInfo>().Sum());
    }

    [Fact]
    public void MultiplyAndDivideRoundEachAmountAndKeepTheRate()
    {
        var price = PriceInfo.FromGross(11.90m, 0.19m);
        Assert.Equal((35.70m, 30.00m, 5.70m), Amounts(price * 3));
        var third = price / 3; // the VAT is a cent off gross minus net
        // Each amount is divided and rounded on its own: 3.9667, 3.3333 and 0.6333.
        Assert.Equal((3.97m, 3.33m, 0.63m), Amounts(third));
        Assert.Equal((0.19m, PriceDefinition.Gross), (third.VatPercent, third.PriceDefinition));
    }
}
