/*
 * Tests the expiration-date schemes and the ExpirationDateProjection that SetExpirationDate
 * commands feed. The two Set helpers each send one command and return the ID used. A second Set
 * with the same ID overwrites that entry, which is how the tests check defaults moving from one
 * entry to another. Dates are computed from a fixed sale day, 2023-08-15, so expected results can
 * be written out.
 */
using ALBELOR.ContextComponents.Shop.BC.ExpirationDate;
using ALBELOR.ContextComponents.Shop.BC.ExpirationDate.Command;
using ALBELOR.ES;
using Xunit;

namespace Shop.BC.Tests;

public class ExpirationDateTests
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so each test gets its own store from this
    /// field.
    /// </summary>
    readonly EventStore Store = Shop.Start();
    static readonly DateOnly Sold = new(2023, 8, 15);

    static ExpirationDateProjection Dates => ExpirationDateProjection.Instance;

    /// <summary>
    /// Creates a fresh ID and delegates to the overload below.
    /// </summary>
    AggregateID<ExpirationDate> Set(string title, DefaultSetting defaults, params IExpirationDefinition[] definitions) =>
        Set(AggregateID<ExpirationDate>.Create(), title, defaults, definitions);

    AggregateID<ExpirationDate> Set(AggregateID<ExpirationDate> id, string title, DefaultSetting defaults, params IExpirationDefinition[] definitions)
    {
        Store.Send(new SetExpirationDate(id, new ExpirationDateInfo(title, definitions), defaults));
        return id;
    }

    [Fact]
    public void TicketDefaultIsProjectedAndGivesTheDate()
    {
        // The first DefaultSetting flag makes this entry the ticket default; the second, false,
        // leaves VoucherDefault null.
        var id = Set("Three years", new DefaultSetting(true, false), new RelativeYearExpiration(3, false));

        Assert.Equal("Three years", Dates[id].Info.Title);
        Assert.Same(Dates[id], Dates.TicketDefault);
        Assert.Null(Dates.VoucherDefault);
        // Three years from 2023-08-15 without the exact-day flag gives 2026-01-01, the first day
        // of the year after 2025.
        Assert.Equal(new DateOnly(2026, 1, 1), Dates.TicketDefault.Info.GetExpirationDate(Sold));
    }

    [Fact]
    public void EachSchemeGivesItsDate()
    {
        // Two years from 2023-08-15: with false, rounded up to 2025-01-01; with true, the same
        // day, 2025-08-15.
        Assert.Equal(new DateOnly(2025, 1, 1), new RelativeYearExpiration(2, false).GetExpirationDate(Sold));
        Assert.Equal(new DateOnly(2025, 8, 15), new RelativeYearExpiration(2, true).GetExpirationDate(Sold));
        // Three months from August 2023 rounds to 2023-11-01. The exact variant from 2023-01-31 is
        // clamped to the last day of April, 2023-04-30.
        Assert.Equal(new DateOnly(2023, 11, 1), new RelativeMonthExpiration(3, false).GetExpirationDate(Sold));
        Assert.Equal(new DateOnly(2023, 4, 30), new RelativeMonthExpiration(3, true).GetExpirationDate(new DateOnly(2023, 1, 31)));
        // From August 2023, month 10 gives 2024-10-01 and month 12 gives 2023-12-01.
        Assert.Equal(new DateOnly(2024, 10, 1), new AbsoluteMonthExpiration(10, 2).GetExpirationDate(Sold));
        Assert.Equal(new DateOnly(2023, 12, 1), new AbsoluteMonthExpiration(12, 2).GetExpirationDate(Sold));
        Assert.Equal(new DateOnly(2030, 1, 1), new AbsoluteDateExpiration(new DateOnly(2030, 1, 1)).GetExpirationDate(Sold));
    }

    [Fact]
    public void DefinitionsApplyInOrder()
    {
        // Each definition is applied to the result of the one before it.
        IExpirationDefinition month = new RelativeMonthExpiration(1, true), end = new AbsoluteDateExpiration(new DateOnly(2024, 3, 31));

        // With end first, 2024-03-31 plus one exact month gives 2024-04-30. With month first,
        // 2023-09-15 is replaced by the absolute 2024-03-31.
        Assert.Equal(new DateOnly(2024, 4, 30), new ExpirationDateInfo("x", new[] { end, month }).GetExpirationDate(Sold));
        Assert.Equal(new DateOnly(2024, 3, 31), new ExpirationDateInfo("x", new[] { month, end }).GetExpirationDate(Sold));
    }

    [Fact]
    public void DefaultsMoveOnlyWithASetFlagAndFollowAResetEntry()
    {
        // Both starts as the ticket and voucher default. Ticket then takes the ticket default. The
        // third Set rewrites Both with no flags.
        var both = Set("Both", new DefaultSetting(true, true), new RelativeYearExpiration(1, true));
        var ticket = Set("Ticket", new DefaultSetting(true, false), new RelativeYearExpiration(2, true));
        Set(both, "Voucher", new DefaultSetting(false, false), new RelativeYearExpiration(5, true));

        // The ticket default follows the newer entry. The voucher default still points at Both,
        // now titled Voucher, so clearing a flag does not take the default away. The count is 2
        // because the third Set reused an ID.
        Assert.Equal(ticket, Dates.TicketDefault.ExpirationDateID);
        Assert.Equal((both, "Voucher"), (Dates.VoucherDefault.ExpirationDateID, Dates.VoucherDefault.Info.Title));
        Assert.Equal(2, Dates.Count);
    }

    [Fact]
    public void InfoWithoutDefinitionOrWithBadOneIsRefused()
    {
        var none = new DefaultSetting(false, false);
        // Refused inputs: no definitions, month 13, and an empty title.
        Assert.Throws<BCException<ExpirationDate>>(() => Set("Empty", none));
        Assert.Throws<BCException<ExpirationDate>>(() => Set("Month 13", none, new AbsoluteMonthExpiration(13, 1)));
        Assert.Throws<BCException<ExpirationDate>>(() => Set("", none, new RelativeYearExpiration(1, true)));
        // No events were stored, so each refusal happens before anything is appended.
        Assert.Empty(Store.Events);
    }
}
