/*
 * Exercises the discount context in two ways. Commands sent through a store from Shop.Start drive
 * DiscountProjection, whose entries are read by group, by ID and through EnabledDiscounts.
 * DiscountEntry, the reductions and the restrictions are also called directly on tickets built in
 * the test. The Info and Ticket helpers fix a 20 percent relative reduction and a chosen product
 * ID, so expected gross amounts can be written as plain numbers, such as 50 reduced to 40.
 */
using ALBELOR.ContextComponents.Shop.BC;
using ALBELOR.ContextComponents.Shop.BC.Discount;
using ALBELOR.ContextComponents.Shop.BC.Discount.Command;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Command;
using ALBELOR.ES;
using ALBELOR.Sys;
using Xunit;
using static ALBELOR.ContextComponents.Shop.BC.Discount.DiscountProjection;

namespace Shop.BC.Tests;

public class DiscountTests
{
    /// <summary>
    /// Read once when the class is first used; every date window below is built relative to this
    /// value.
    /// </summary>
    static readonly DateOnly Today = Time.Today;

    /// <summary>
    /// Starts from DiscountInfo.Default and replaces group, title, restriction and reduction. A
    /// null restriction falls back to DiscountEverything. The RelativeReduction of 0.2 is what
    /// turns 50 into 40 and 10 into 8 in the tests below.
    /// </summary>
    static DiscountInfo Info(string group, IDiscountRestriction restriction = null) =>
        DiscountInfo.Default with { Group = group, Title = LocalizableString.T("Spring"), Discountable = restriction ?? new DiscountEverything(), Reduction = new RelativeReduction(0.2m) };

    /// <summary>
    /// Swaps the product ID into a Given.Ticket; left at default, the ticket carries no real
    /// product, which the restriction cases use as an item to reject.
    /// </summary>
    static TicketItem Ticket(decimal gross, AggregateID<Product> product = default) =>
        Given.Ticket(gross) with { ProductID = product };

    [Fact]
    public void OpenedDisabledAndEnabledDiscountIsProjectedAndReducesAPrice()
    {
        var store = Shop.Start();
        var id = AggregateID<Discount>.Create();
        store.Send(new OpenDiscount(id, Info("Spring")));
        store.Send(new DisableDiscount(id));
        // Checked before re-enabling, so the test shows that disabling removes the entry and
        // enabling brings it back.
        Assert.Empty(DiscountProjection.Instance.EnabledDiscounts);
        store.Send(new EnableDiscount(id));

        // Assert.Same compares references, so the group lookup and the enabled list must return
        // the same entry object, not an equal copy.
        var entry = Assert.Single(DiscountProjection.Instance["Spring"]);
        Assert.Same(entry, Assert.Single(DiscountProjection.Instance.EnabledDiscounts));
        // 20 percent off a 50 gross ticket: 50 - 50 * 0.2 = 40.
        Assert.Equal(40m, entry.UseDiscount(Ticket(50m)).GrossAmount);
    }

    [Fact]
    public void ClosedDiscountRefusesEveryCommandAndLeavesTheProjection()
    {
        var store = Shop.Start();
        var id = AggregateID<Discount>.Create();
        store.Send(new OpenDiscount(id, Info("Spring")));
        store.Send(new CloseDiscount(id));

        // After closing, the ID lookup gives null and the group is empty, and each later command
        // on that ID throws BCException<Discount>, a second open and a second close included.
        Assert.Null(DiscountProjection.Instance[id]);
        Assert.Empty(DiscountProjection.Instance["Spring"]);
        Assert.Throws<BCException<Discount>>(() => store.Send(new OpenDiscount(id, Info("Spring"))));
        Assert.Throws<BCException<Discount>>(() => store.Send(new ChangeDiscount(id, Info("Spring"))));
        Assert.Throws<BCException<Discount>>(() => store.Send(new EnableDiscount(id)));
        Assert.Throws<BCException<Discount>>(() => store.Send(new DisableDiscount(id)));
        Assert.Throws<BCException<Discount>>(() => store.Send(new CloseDiscount(id)));
    }

    [Fact]
    public void ChangedGroupMovesTheEntry()
    {
        var store = Shop.Start();
        var id = AggregateID<Discount>.Create();
        store.Send(new OpenDiscount(id, Info("Spring")));
        // Disabling before the change shows that the disabled flag survives a ChangeDiscount.
        store.Send(new DisableDiscount(id));
        store.Send(new ChangeDiscount(id, Info("Autumn")));

        // The entry leaves the old group and appears under the new one with the same ID.
        Assert.Empty(DiscountProjection.Instance["Spring"]);
        Assert.Equal(id, Assert.Single(DiscountProjection.Instance["Autumn"]).DiscountID);
        Assert.Equal("Autumn", DiscountProjection.Instance[id].Info.Group);
        Assert.True(DiscountProjection.Instance[id].IsDisabled);
    }

    [Fact]
    public void UseDiscountReducesOnlyWithinItsDatesAndForItemsItsRestrictionAccepts()
    {
        var product = AggregateID<Product>.Create();
        var restriction = new DiscountProductRestriction([new DiscountableProduct(product)]);
        // Local factory for entries that share the single-product restriction and differ only in
        // their start and end dates.
        DiscountEntry Entry(DateOnly start, DateOnly end) =>
            new(AggregateID<Discount>.Create(), Info("Spring", restriction) with { StartDate = start, EndDate = end });

        // A window starting and ending today still reduces 10 to 8, so both bounds count as
        // inside.
        Assert.Equal(8m, Entry(Today, Today).UseDiscount(Ticket(10m, product)).GrossAmount);
        // Windows wholly in the future or the past leave the 10 unchanged.
        Assert.Equal(10m, Entry(Today.AddDays(1), Today.AddDays(3)).UseDiscount(Ticket(10m, product)).GrossAmount);
        Assert.Equal(10m, Entry(Today.AddDays(-3), Today.AddDays(-1)).UseDiscount(Ticket(10m, product)).GrossAmount);
        // A ticket without the restricted product is refused and keeps its 10.
        Assert.Equal(10m, Entry(Today, Today).UseDiscount(Ticket(10m)).GrossAmount);
        // Default info with only a reduction set still reduces a ticket with no product, 10 to 8,
        // so its default restriction and dates accept that ticket.
        var unrestricted = new DiscountEntry(AggregateID<Discount>.Create(), DiscountInfo.Default with { Reduction = new RelativeReduction(0.2m) });
        Assert.Equal(8m, unrestricted.UseDiscount(Ticket(10m)).GrossAmount);
    }

    [Fact]
    public void AbsoluteReductionOfSubAmountsTakesItsAmountOffTheTotalOnceAsALine()
    {
        // Two parts of 10 and 20 gross, 30 in total.
        var parts = new ValueInfo([new PriceItem(LocalizableString.T("Seat"), PriceInfo.FromGross(10m)), new PriceItem(LocalizableString.T("Menu"), PriceInfo.FromGross(20m))]);

        // The absolute reduction is appended as one -5 line rather than spread over the parts: 10
        // + 20 - 5 = 25.
        var reduced = new AbsoluteReduction(5m).UseReduction(parts);
        Assert.Equal(new[] { 10m, 20m, -5m }, reduced.SubAmounts.Select(s => s.PriceInfo.GrossAmount));
        Assert.Equal(25m, reduced.Amount.GrossAmount);
        // Taking 50 off a 30 total gives 0, not -20, so the reduced amount does not go below zero.
        Assert.Equal(0m, new AbsoluteReduction(50m).UseReduction(parts).Amount.GrossAmount);
    }

    [Fact]
    public void ApplyDiscountReducesADiscountableValueItemAndRecordsTheReduction()
    {
        IDiscountRestriction restriction = new DiscountEverything();
        var discount = new DiscountEntry(AggregateID<Discount>.Create(), Info("Spring"));

        // ApplyDiscount returns the reduced value and a record of the reduction: 25 at 20 percent
        // gives 20, and the record keeps the discount ID and the original 25.
        var (value, reduction) = restriction.ApplyDiscount(Ticket(25m), discount);
        Assert.Equal(20m, value.Amount.GrossAmount);
        Assert.Equal(discount.DiscountID, reduction.DiscountID);
        Assert.Equal(25m, reduction.OriginalAmount.GrossAmount);

        // Even under DiscountEverything, a ServiceVoucherItem passes through at its full 25 and
        // with a null record, so this item kind is not reduced.
        var voucher = new ServiceVoucherItem(AggregateID<OrderItem>.Create(), "Voucher", 25m);
        (value, reduction) = restriction.ApplyDiscount(voucher, discount);
        Assert.Equal(25m, value.Amount.GrossAmount);
        Assert.Null(reduction);
    }

    [Fact]
    public void ProductCatalogRestrictionAcceptsOnlyProductsOfItsCatalogues()
    {
        var store = Shop.Start();
        var catalog = AggregateID<ProductCatalog>.Create();
        var product = AggregateID<Product>.Create();
        // The restriction is built from catalog IDs alone, so the product is first registered
        // under the catalog through the store.
        store.Send(new AddProductCatalog(catalog, new ProductCatalogInfo("Tickets", Today, Today.AddYears(1))));
        store.Send(new AddProduct(catalog, product, new Product(new ProductInfo(LocalizableString.T("Day"), null, null, []))));
        var restriction = new DiscountProductCatalogRestriction([catalog]);

        // The registered product is accepted; a freshly created product ID that belongs to no
        // catalog is not.
        Assert.True(restriction.IsDiscountable(Ticket(10m, product)));
        Assert.False(restriction.IsDiscountable(Ticket(10m, AggregateID<Product>.Create())));
    }
}
