/*
 * Checks invoice numbering, content and reissue through InvoiceProjection, with one order per test
 * instance. Submit sends a SubmitOrder holding one ticket line of quantity 2 at 11.90 gross and 19
 * percent tax, then RequestInvoice, and returns the order's InvoiceGroup. Later commands on the
 * same order are each followed by a count of the group's entries to see whether a reversal and a
 * replacement were added: item changes, cancellation and restoration, payments with a tip or fee,
 * and changed order info. Numbers are compared as the range prefix 1, the current yyMM and a
 * three-digit counter.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Invoice.Command;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Order.Command;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using ALBELOR.ContextComponents.Shop.BC.Payment.Command;
using ALBELOR.ES;
using ALBELOR.Sys;
using Xunit;

namespace Shop.BC.Tests;

public class InvoiceTests
{
    private readonly EventStore store = Shop.Start();
    private readonly AggregateID<Order> order = AggregateID<Order>.Create();
    private readonly AggregateID<OrderItem> item = AggregateID<OrderItem>.Create();
    private static readonly DateOnly Today = Time.Today;
    /// <summary>
    /// Prefix for range 1 in the current month; in March 2024 it would be 12403.
    /// </summary>
    private static readonly string Month = $"1{Today:yyMM}";

    /// <summary>
    /// The name, street, postcode and town given here are the parts the address assertion expects
    /// back.
    /// </summary>
    private static OrderInfo Info(string street) => new(new ContactInfo("Ann", "Lee", null, "ann@x.de", null, null,
        street, null, default, "12345", "Town", null, null, Languages.English), null);

    private InvoiceProjection.InvoiceGroup Submit()
    {
        store.Send(new SubmitOrder(order, Info("Main St 1"), [new TicketItem(item, "Ticket", PriceInfo.FromGross(11.90m, 0.19m), 2)], 8, new VoucherCodeProvider()));
        store.Send(new RequestInvoice(order));
        return InvoiceProjection.Instance[order];
    }

    /// <summary>
    /// Gross total of each invoice line, in line order.
    /// </summary>
    private static decimal[] Totals(InvoiceProjection.InvoiceEntry e) => e.Info.Items.Select(i => i.TotalAmount.GrossAmount).ToArray();

    [Fact]
    public void RequestedInvoiceIsNumberedAddressedAndProjected()
    {
        var invoice = Submit().LatestEntry;

        Assert.Equal($"{Month}001", invoice.Info.Number);
        Assert.Equal(Today, invoice.Info.Date);
        // The address is the full name, the street, then postcode and town, one per line.
        // ReplaceLineEndings makes the expected text use the platform newline.
        Assert.Equal("Ann Lee\nMain St 1\n12345 Town\n".ReplaceLineEndings(), invoice.Info.Address);
        var line = Assert.Single(invoice.Info.Items);
        Assert.Equal(("Ticket", 2m, 11.90m), ((string)line.Text, line.Quantity, line.SingleAmount.GrossAmount));
        // Two at 11.90 gross give 23.80; the net at 19 percent is 23.80 / 1.19 = 20.00.
        Assert.Equal((23.80m, 20.00m), (invoice.TotalAmount.GrossAmount, invoice.TotalAmount.NetAmount));
    }

    [Fact]
    public void NumbersCountPerRangeAndPeriodInMonthAndYearFormat()
    {
        Submit();
        // Submit already issued number 001 for range 1 this month, so the month format offers 002.
        // A different month or range starts again at 001.
        var month = MonthInvoiceNumberRangeProvider.Instance;
        var info = new InvoiceInfo { NumberRange = "1", Date = Today };
        Assert.Equal($"{Month}002", month.NextNumber(info));
        Assert.Equal($"1{Today.AddMonths(1):yyMM}001", month.NextNumber(info with { Date = Today.AddMonths(1) }));
        Assert.Equal($"R{Today:yyMM}001", month.NextNumber(info with { NumberRange = "R" }));
        // The year format uses yy and a five-digit counter. This year's invoice for range 1 makes
        // the next one 00002, even when asked for January 1. Range R in 2024 has no invoices and
        // gets 00001.
        Assert.Equal($"1{Today:yy}00002", YearInvoiceNumberRangeProvider.Instance.NextNumber(info with { Date = new(Today.Year, 1, 1) }));
        Assert.Equal("R2400001", YearInvoiceNumberRangeProvider.Instance.NextNumber(info with { NumberRange = "R", Date = new(2024, 3, 5) }));
    }

    [Fact]
    public void ItemChangeReversesTheInvoiceAndIssuesANewOne()
    {
        var group = Submit();
        // A second request with nothing changed leaves the group at one entry.
        store.Send(new RequestInvoice(order));
        Assert.Equal(1, group.Count);

        store.Send(new RequestOrderItemChange(order, new TicketItem(item, "Ticket", PriceInfo.FromGross(11.90m, 0.19m), 3)));
        store.Send(new RequestInvoice(order));

        // After the quantity change, the group holds the original (now reversed), its reversal and
        // the new invoice, numbered 001 to 003 in that order.
        var (first, reversal, next) = (group.Invoices.First(), group.Invoices.ElementAt(1), group.LatestEntry);
        Assert.True(first.IsReversed && reversal.IsReversion && !next.IsReversion);
        Assert.Equal([-23.80m], Totals(reversal));
        // The reversal negates the original: -23.80 gross and -20.00 net.
        Assert.Equal((-23.80m, -20.00m), (reversal.TotalAmount.GrossAmount, reversal.TotalAmount.NetAmount));
        Assert.Equal([$"{Month}001", $"{Month}002", $"{Month}003"], group.Invoices.Select(i => i.Info.Number));
        // Three at 11.90 give 35.70.
        Assert.Equal([35.70m], Totals(next));
    }

    [Fact]
    public void CancelledOrderIsReversedWithoutNewInvoiceAndRestoredOneIsInvoicedAgain()
    {
        var group = Submit();
        // Cancellation alone, with no RequestInvoice, adds a reversal, so the group has 2 entries
        // and the latest is that reversal.
        store.Send(new RequestOrderCancellation(order, "ill"));
        Assert.Equal(2, group.Count);
        Assert.True(group.LatestEntry.IsReversion);

        // Restoration issues a fresh 23.80 invoice, making 3 entries.
        store.Send(new RequestCanceledOrderRestoration(order));
        Assert.Equal(3, group.Count);
        Assert.Equal([23.80m], Totals(group.LatestEntry));
    }

    [Fact]
    public void SucceededPaymentWithTipOrFeeReissuesWithThatLine()
    {
        var group = Submit();
        // A payment of 10 with no tip or fee leaves the invoice as it was.
        store.Send(new RegisterPayment(AggregateID<Payment>.Create(), new CashPaymentInfo(order, 10m, 10m, 0, 0)));
        Assert.Equal(1, group.Count);

        // A payment carrying a 5 tip reverses and reissues: 3 entries, lines of 23.80 and 5.00,
        // the second titled Tip, and a total of 28.80.
        store.Send(new RegisterPayment(AggregateID<Payment>.Create(), new CashPaymentInfo(order, 28.80m, 30m, 1.20m, 0, tip: PriceInfo.FromGross(5m))));
        Assert.Equal(3, group.Count);
        Assert.Equal([23.80m, 5.00m], Totals(group.LatestEntry));
        Assert.Equal("Tip", group.LatestEntry.Info.Items[1].Text);
        Assert.Equal(28.80m, group.LatestEntry.TotalAmount.GrossAmount);

        var payment = AggregateID<Payment>.Create();
        // A requested engine payment with a 2 fee changes nothing until SetPaymentState marks it
        // Succeeded. Then another reversal and reissue bring the count to 5 and add a Fee PayPal
        // line.
        store.Send(new RequestPayment(payment, new EnginePaymentInfo(order, 2m, EnginePaymentHandlingType.PayPal, 0, fee: PriceInfo.FromGross(2m))));
        Assert.Equal(3, group.Count);
        store.Send(new SetPaymentState(payment, PaymentState.Succeeded, default));
        Assert.Equal(5, group.Count);
        Assert.Equal([23.80m, 5.00m, 2.00m], Totals(group.LatestEntry));
        Assert.Equal("Fee PayPal", group.LatestEntry.Info.Items[2].Text);
    }

    [Fact]
    public void ChangedOrderInfoGivesTheNewAddress()
    {
        var group = Submit();
        store.Send(new ChangeOrderInfo(order, Info("Side Rd 9")));
        store.Send(new RequestInvoice(order));
        // The reissued invoice carries the new street and no trace of the old one.
        Assert.Contains("Side Rd 9", group.LatestEntry.Info.Address);
        Assert.DoesNotContain("Main St 1", group.LatestEntry.Info.Address);
    }

    [Fact]
    public void PrintMarksEntryAndGroupAndUnknownInvoiceIsRefused()
    {
        var group = Submit();
        Assert.False(group.IsPrinted);
        // Printing by invoice ID marks both the entry and its group. An invoice ID that was never
        // issued is refused with BCException<Invoice>.
        store.Send(new PrintInvoice(group.LatestEntry.InvoiceID));
        Assert.True(group.IsPrinted && group.LatestEntry.IsPrinted);
        Assert.Throws<BCException<Invoice>>(() => store.Send(new PrintInvoice(AggregateID<Invoice>.Create())));
    }

    [Fact]
    public void DateRangeSelectsInvoicesOfItsDays()
    {
        var invoice = Submit().LatestEntry;
        // Both ends of the range count: today to today finds the one invoice, and tomorrow onward
        // finds none.
        Assert.Same(invoice, Assert.Single(InvoiceProjection.Instance.GetInvoiceForDateRange(Today, Today)));
        Assert.Empty(InvoiceProjection.Instance.GetInvoiceForDateRange(Today.AddDays(1), Today.AddDays(9)));
    }
}
