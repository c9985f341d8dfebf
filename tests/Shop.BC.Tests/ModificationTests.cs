/*
 * Tests fee and discount modifications. Commands drive ModificationProjection, which is read by
 * group, by ID and through EnabledModifications. ModifyableValueInfo is checked on its own for how
 * absolute alterations combine with a base amount and a quantity. Fee builds projection info
 * holding an absolute fee in a given group. Item builds a standalone alteration titled with the
 * type's name.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Modification;
using ALBELOR.ContextComponents.Shop.BC.Modification.Command;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;
using ALBELOR.Sys;
using Xunit;

namespace Shop.BC.Tests;

public class ModificationTests
{
    static FeeModificationInfo Fee(string group, decimal fee) => FeeModificationInfo.Default with
    {
        Group = group, Title = LocalizableString.T("Booking fee"), Modifyable = new FeeWithoutRestriction(),
        Alteration = new AbsoluteAlteration(ModificationType.Fee, fee)
    };

    static AlterationItem Item(ModificationType type, decimal value) =>
        new(AggregateID<Modification>.Create(), LocalizableString.T(type.ToString()), new AbsoluteAlteration(type, value));

    [Fact]
    public void OpenedAndDisabledFeeIsProjectedAndRaisesAValue()
    {
        var store = Shop.Start();
        var id = AggregateID<Modification>.Create();
        store.Send(new OpenModification(id, Fee("Fees", 2m)));
        var entry = Assert.Single(ModificationProjection.Instance["Fees"]);
        // Assert.Same shows that the group lookup and the enabled list hold one shared entry
        // object.
        Assert.Same(entry, Assert.Single(ModificationProjection.Instance.EnabledModifications));
        store.Send(new DisableModification(id));

        Assert.True(ModificationProjection.Instance[id].IsDisabled);
        Assert.Empty(ModificationProjection.Instance.EnabledModifications);
        // Even after disabling, the entry still yields its alteration: a 2 fee on 10 gives 12.
        var value = new ModifyableValueInfo(PriceInfo.FromGross(10m), [entry.GetAlterationItem()]);
        Assert.Equal(12m, value.Amount.GrossAmount);
    }

    [Fact]
    public void ClosedModificationRefusesEveryCommandAndLeavesTheProjection()
    {
        var store = Shop.Start();
        var id = AggregateID<Modification>.Create();
        store.Send(new OpenModification(id, Fee("Fees", 2m)));
        store.Send(new CloseModification(id));

        // A closed modification disappears from both lookups. Every further command on its ID, a
        // second open and a second close included, throws BCException<Modification>.
        Assert.Null(ModificationProjection.Instance[id]);
        Assert.Empty(ModificationProjection.Instance["Fees"]);
        Assert.Throws<BCException<Modification>>(() => store.Send(new OpenModification(id, Fee("Fees", 2m))));
        Assert.Throws<BCException<Modification>>(() => store.Send(new ChangeModification(id, Fee("Fees", 3m))));
        Assert.Throws<BCException<Modification>>(() => store.Send(new EnableModification(id)));
        Assert.Throws<BCException<Modification>>(() => store.Send(new DisableModification(id)));
        Assert.Throws<BCException<Modification>>(() => store.Send(new CloseModification(id)));
    }

    [Fact]
    public void ChangedGroupMovesTheEntry()
    {
        var store = Shop.Start();
        var id = AggregateID<Modification>.Create();
        store.Send(new OpenModification(id, Fee("Fees", 2m)));
        store.Send(new DisableModification(id));
        // The change moves the entry to the Service group, replaces the fee with 3 and keeps the
        // disabled flag set before it.
        store.Send(new ChangeModification(id, Fee("Service", 3m)));

        Assert.Empty(ModificationProjection.Instance["Fees"]);
        var entry = Assert.Single(ModificationProjection.Instance["Service"]);
        Assert.Equal(id, entry.ModificationID);
        Assert.Equal(new AbsoluteAlteration(ModificationType.Fee, 3m), entry.Info.Alteration);
        Assert.True(entry.IsDisabled);
    }

    [Fact]
    public void AmountAppliesAlterationsInArrayOrderAfterTheQuantity()
    {
        var discount = Item(ModificationType.Discount, 15m);
        var fee = Item(ModificationType.Fee, 2m);
        var ten = PriceInfo.FromGross(10m);

        // Alterations run in array order, and the amount does not drop below zero. Discount first:
        // 10 - 15 gives 0, then + 2 gives 2. Fee first: 10 + 2 gives 12, then - 15 gives 0.
        Assert.Equal(2m, new ModifyableValueInfo(ten, [discount, fee]).Amount.GrossAmount);
        Assert.Equal(0m, new ModifyableValueInfo(ten, [fee, discount]).Amount.GrossAmount);

        // The quantity multiplies the base before the alterations, which apply once: 30 - 15 + 2 =
        // 17. The out value keeps the single-item base of 10.
        var tripled = new ModifyableValueInfo(ten, [discount, fee]).ApplyQuantity(3, out var quantity);
        Assert.Equal(17m, tripled.Amount.GrossAmount);
        Assert.Equal(10m, quantity.SingleItemAmount.GrossAmount);
    }

    [Fact]
    public void TimeRestrictionAllowsAutoApplicationOnlyBeyondItsSpan()
    {
        var restriction = AutoApplicationTimeRestriction.Default();

        // The default restriction allows auto-application 25 hours ahead but not 23, so its
        // cut-off lies between the two.
        Assert.True(restriction.IsModifyable(Time.NowLocal.Add(TimeSpan.FromHours(25))));
        Assert.False(restriction.IsModifyable(Time.NowLocal.Add(TimeSpan.FromHours(23))));
    }
}
