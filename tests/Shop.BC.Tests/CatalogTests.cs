/*
 * Registers a catalog valid from 30 days before to 30 days after a fixed day, then adds products
 * by command and checks ProductCatalogProjection.Instance. The tests cover lookups by catalog and
 * product id, validity on a date with its reason, refusal of bad sub-products and repeated ids,
 * and title search. P builds a product with optional begin and end dates and sub-products, and Add
 * sends it under a fresh id.
 */
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Command;
using ALBELOR.ES;
using ALBELOR.Sys;
using Xunit;

namespace Shop.BC.Tests;

public class CatalogTests
{
    /// <summary>
    /// A fixed day keeps the validity checks independent of the clock.
    /// </summary>
    static readonly DateOnly Day = new(2025, 6, 15);
    readonly EventStore Store = Shop.Start();
    readonly AggregateID<ProductCatalog> Cat = AggregateID<ProductCatalog>.Create();

    static Product P(string title, DateOnly? begin = null, DateOnly? end = null, params AggregateID<Product>[] subs) =>
        new(new ProductInfo(LocalizableString.T(title), begin, end, subs));

    AggregateID<Product> Add(Product product)
    {
        var id = AggregateID<Product>.Create();
        Store.Send(new AddProduct(Cat, id, product));
        return id;
    }

    static ProductCatalogProjection Catalogs => ProductCatalogProjection.Instance;

    public CatalogTests() => Store.Send(new AddProductCatalog(Cat, new ProductCatalogInfo("Summer", Day.AddDays(-30), Day.AddDays(30))));

    [Fact]
    public void CatalogAndProductsAreProjectedAndValidOnTheirDays()
    {
        var seat = Add(P("Seat"));
        var menu = Add(P("Menu", subs: seat));
        Store.Send(new ChangeProduct(Cat, menu, P("Dinner menu", subs: seat)));
        // The seat is disabled, so on Day only the menu counts as valid.
        Store.Send(new DisableProduct(Cat, seat));
        Store.Send(new ChangeProductCatalog(Cat, new ProductCatalogInfo("Summer 2025", Day, Day.AddDays(30))));

        Assert.Equal("Summer 2025", Catalogs[Cat].Info.Name);
        Assert.Equal("Dinner menu", Catalogs[menu].Product.ProductInfo.Title.ToString());
        Assert.Equal(Cat, Catalogs[menu].ProductCatalogID);
        Assert.Equal(new[] { menu }, Catalogs.GetAllValidProducts(Day).Select(p => p.ProductID));
        // The catalog now starts on Day, so no product is valid the day before, even though the
        // products set no dates of their own.
        Assert.Empty(Catalogs.GetAllValidProducts(Day.AddDays(-1)));
        Store.Send(new EnableProduct(Cat, seat));
        Assert.Equal(2, Catalogs.GetAllValidProducts(Day).Count());
    }

    [Fact]
    public void UnknownSubProductAndRepeatedProductAreRefused()
    {
        var seat = Add(P("Seat"));
        // A sub-product id that is not in the catalog is refused.
        Assert.Throws<BCException<ProductCatalog>>(() => Add(P("Menu", subs: AggregateID<Product>.Create())));
        // Adding under an existing id is refused, and the first product keeps its title and stays
        // the only one.
        Assert.Throws<BCException<ProductCatalog>>(() => Store.Send(new AddProduct(Cat, seat, P("Seat again"))));
        Assert.Equal("Seat", Catalogs[seat].Product.ProductInfo.Title.ToString());
        Assert.Single(Catalogs.GetAllProducts());

        var menu = Add(P("Menu"));
        // Neither change is accepted: the first lists the seat as its own sub-product, the second
        // lists the menu.
        Assert.Throws<BCException<ProductCatalog>>(() => Store.Send(new ChangeProduct(Cat, seat, P("Seat", subs: seat))));
        Assert.Throws<BCException<ProductCatalog>>(() => Store.Send(new ChangeProduct(Cat, seat, P("Seat", subs: menu))));
    }

    [Fact]
    public void DisabledCatalogMakesProductsInvalidWithItsReason()
    {
        var seat = Add(P("Seat"));
        Store.Send(new DisableProductCatalog(Cat));

        // Disabling the catalog makes its products invalid with the reason ProductCatalogDisabled.
        // A second disable is refused, and enabling the catalog makes the product valid again.
        Assert.False(Catalogs[seat].IsValid(Day, out var reason));
        Assert.Equal(ProductInvalidReason.ProductCatalogDisabled, reason);
        Assert.Throws<BCException<ProductCatalog>>(() => Store.Send(new DisableProductCatalog(Cat)));
        Store.Send(new EnableProductCatalog(Cat));
        Assert.True(Catalogs[seat].IsValid(Day, out _));
    }

    [Fact]
    public void BothValidityBoundsAreInclusive()
    {
        // With begin and end both on Day, the product is valid on that day only: the day before
        // gives ProductNotYetValid and the day after ProductNoLongerValid.
        var id = Add(P("Seat", Day, Day));
        var product = Catalogs[id];

        Assert.True(product.IsValid(Day, out _));
        Assert.False(product.IsValid(Day.AddDays(-1), out var before));
        Assert.False(product.IsValid(Day.AddDays(1), out var after));
        Assert.Equal((ProductInvalidReason.ProductNotYetValid, ProductInvalidReason.ProductNoLongerValid), (before, after));
    }

    [Fact]
    public void QueryOfSeveralWordsNeedsEveryWordInTheTitle()
    {
        var product = Catalogs[Add(P("Red Wine Bottle"))];

        // Matching ignores case, word order and extra spaces, but every word must appear in the
        // title, so "red beer" fails. An empty query matches.
        Assert.True(product.MatchesQuery(" bottle RED "));
        Assert.False(product.MatchesQuery("red beer"));
        Assert.True(product.MatchesQuery(""));
    }
}
