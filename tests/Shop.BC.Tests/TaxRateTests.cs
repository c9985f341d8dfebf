/*
 * Registers and changes tax rates through the event store, reads them back from TaxRateProjection,
 * and checks that PriceInfo.FromProductPrice derives amounts from the rate the projection holds.
 * ProductPrice takes a definition, a rate ID, a gross and a net amount, and only the one named by
 * the definition is filled.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ContextComponents.Shop.BC.TaxRate;
using ALBELOR.ContextComponents.Shop.BC.TaxRate.Command;
using ALBELOR.ES;
using Xunit;

namespace Shop.BC.Tests;

public class TaxRateTests
{
    [Fact]
    public void RegisteredAndChangedRateIsProjectedAndPricesUseIt()
    {
        var store = Shop.Start();
        var id = AggregateID<TaxRate>.Create();
        store.Send(new RegisterTaxRate(id, new TaxRateInfo(0.07m)));
        store.Send(new ChangeTaxRate(id, new TaxRateInfo(0.19m)));

        Assert.Equal(0.19m, TaxRateProjection.Instance[id].TaxRateInfo.TaxRate);
        // The 19% rate from the change is used: 11.90 / 1.19 = 10.00.
        var price = PriceInfo.FromProductPrice(new ProductPrice(ProductPriceDefinition.Gross, id, 11.90m, 0));
        Assert.Equal(10.00m, price.NetAmount);
    }

    [Fact]
    public void NetPriceUsesRegisteredRateAndUnknownRateCountsAsZero()
    {
        var store = Shop.Start();
        var id = AggregateID<TaxRate>.Create();
        store.Send(new RegisterTaxRate(id, new TaxRateInfo(0.19m)));

        var net = PriceInfo.FromProductPrice(new ProductPrice(ProductPriceDefinition.Net, id, 0, 10m));
        // Net 10 at 19% gives VAT 1.90 and gross 11.90, and the price stays net-defined.
        Assert.Equal((11.90m, 1.90m, PriceDefinition.Net), (net.GrossAmount, net.VatAmount, net.PriceDefinition));

        // This ID was never registered, so the price is taken as having no VAT and net equals
        // gross.
        var unknown = PriceInfo.FromProductPrice(new ProductPrice(ProductPriceDefinition.Gross, AggregateID<TaxRate>.Create(), 11.90m, 0));
        Assert.Equal((11.90m, 0m), (unknown.NetAmount, unknown.VatPercent));
    }

    [Fact]
    public void NegativeRateRepeatedRegistrationAndChangeOfUnknownRateAreRefused()
    {
        var store = Shop.Start();
        var id = AggregateID<TaxRate>.Create();
        Assert.Throws<BCException<TaxRate>>(() => store.Send(new RegisterTaxRate(id, new TaxRateInfo(-0.01m))));
        // The ID is not registered yet, since the negative rate was refused, so it cannot be
        // changed.
        Assert.Throws<BCException<TaxRate>>(() => store.Send(new ChangeTaxRate(id, new TaxRateInfo(0.07m))));
        // A zero rate is accepted.
        store.Send(new RegisterTaxRate(id, new TaxRateInfo(0m)));
        Assert.Throws<BCException<TaxRate>>(() => store.Send(new RegisterTaxRate(id, new TaxRateInfo(0.07m))));
        // The refused second registration left the zero rate in place.
        Assert.Equal(0m, TaxRateProjection.Instance[id].TaxRateInfo.TaxRate);
    }
}
