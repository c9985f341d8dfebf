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
        var store = new EventStore(typeof(TaxRate).Assembly, typeof(TaxRateTests).Assembly);
        var id = AggregateID<TaxRate>.Create();
        store.Send(new RegisterTaxRate(id, new TaxRateInfo(0.07m)));
        store.Send(new ChangeTaxRate(id, new TaxRateInfo(0.19m)));

        Assert.Equal(0.19m, TaxRateProjection.Instance[id].TaxRateInfo.TaxRate);
        var price = PriceInfo.FromProductPrice(new ProductPrice(ProductPriceDefinition.Gross, id, 11.90m, 0));
        Assert.Equal(10.00m, price.NetAmount);
    }
}
