/*
 * Checks deposit usage on orders. An order is submitted and paid, then RequestDepositUsage
 * commands are sent, and OrderProjection.Instance shows the used and available deposit amounts.
 * Use builds the command, with a new usage id when none is given.
 */
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Order.Command;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using ALBELOR.ContextComponents.Shop.BC.Payment.Command;
using ALBELOR.ES;
using Xunit;

namespace Shop.BC.Tests;

public class DepositTests
{
    /// <summary>
    /// Tests that look a usage up later pass their own id, because the default makes a new one.
    /// </summary>
    static RequestDepositUsage Use(AggregateID<Order> order, decimal amount, AggregateID<decimal> id = default) =>
        new(order, new DepositUsageInfo(id == default ? AggregateID<decimal>.Create() : id, amount));

    [Fact]
    public void DepositIsUsedWithinThePaidDeposit()
    {
        var store = Shop.Start();
        var order = store.Submit(Given.Ticket(50, deposit: 20));
        store.Pay(Given.Cash(order, 50, deposit: 20));
        var usage = AggregateID<decimal>.Create();
        store.Send(Use(order, 15, usage));

        var entry = OrderProjection.Instance[order]!;
        Assert.Equal(15, entry[usage]!.Amount);
        // 20 of deposit was paid and 15 used, so 20 - 15 = 5 is left.
        Assert.Equal((15m, 5m), (entry.DepositAmountUsed, entry.DepositAmountAvailable));
    }

    [Fact]
    public void DepositUsageOfZeroOrBeyondTheSucceededPaymentsIsNotUsed()
    {
        var store = Shop.Start();
        var order = store.Submit(Given.Ticket(50));
        store.Pay(Given.Cash(order, 10));
        // The 40 card payment is only requested, so only the 10 paid in cash counts.
        store.Send(new RequestPayment(AggregateID<Payment>.Create(), new EnginePaymentInfo(order, 40, EnginePaymentHandlingType.CreditCard, 0)));

        // Zero throws. After 10 has been used, a further 1 goes beyond the 10 paid; it throws
        // nothing but is not used, so the used amount stays 10.
        Assert.Throws<BCException<Order>>(() => store.Send(Use(order, 0)));
        store.Send(Use(order, 10));
        store.Send(Use(order, 1));
        Assert.Equal(10, OrderProjection.Instance[order]!.DepositAmountUsed);
    }

    [Fact]
    public void CancelledDepositUsageIsReleased()
    {
        var store = Shop.Start();
        var order = store.Submit(Given.Ticket(50));
        store.Pay(Given.Cash(order, 50, deposit: 30));
        var usage = AggregateID<decimal>.Create();
        store.Send(Use(order, 30, usage));

        // Cancelling removes the usage: its lookup gives null, the used amount drops back to 0,
        // and all 30 is available again.
        store.Send(new CancelDepositUsage(order, usage));
        var entry = OrderProjection.Instance[order]!;
        Assert.Null(entry[usage]);
        Assert.Equal((0m, 30m), (entry.DepositAmountUsed, entry.DepositAmountAvailable));
    }
}
