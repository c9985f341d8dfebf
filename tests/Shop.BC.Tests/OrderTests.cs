/*
 * Tests the order context through OrderProjection. Orders are submitted, extended, changed,
 * cancelled, restored, paid, commented on and printed, and the projection is read by order ID,
 * item ID, submission day and voucher code. The Given helpers also build the orders, items and
 * payments that the other test classes use, so changing their defaults shifts expectations there
 * too. One test fills CallerCancelOrderPM.Blocked, a set reached through the type, and clears it
 * in a finally block so that later tests start with nothing blocked.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Order.Command;
using ALBELOR.ContextComponents.Shop.BC.Order.Event;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using ALBELOR.ContextComponents.Shop.BC.Payment.Command;
using ALBELOR.ES;
using ALBELOR.Sys;
using Xunit;

namespace Shop.BC.Tests;

/// <summary>
/// Order items and orders as a caller makes them up.
/// </summary>
static class Given
{
    /// <summary>
    /// Expression-bodied, so each read builds a new OrderInfo; tests change single fields with a
    /// with expression.
    /// </summary>
    public static OrderInfo Info => new(ContactInfo.FromLimitedInfo("Ann", "Lee", "ann@example.org", null, Languages.English), null);

    public static AggregateID<OrderItem> Item() => AggregateID<OrderItem>.Create();

    /// <summary>
    /// A quantity-1 ticket with a fresh item ID, an optional deposit, and the given gross price.
    /// </summary>
    public static TicketItem Ticket(decimal price, decimal deposit = 0) => new(Item(), "Ticket", PriceInfo.FromGross(price), 1, deposit);

    /// <summary>
    /// Money voucher of the given value, with its VoucherInfo created to expire on 2099-12-31.
    /// </summary>
    public static MoneyVoucherOrderItem Voucher(decimal value) =>
        new(Item(), LocalizableString.T("Voucher"), default, VoucherInfo.New(new DateOnly(2099, 12, 31)), value);

    /// <summary>
    /// Submits the items as a new order and returns its ID so that tests can send follow-up
    /// commands.
    /// </summary>
    public static AggregateID<Order> Submit(this EventStore store, params OrderItem[] items)
    {
        var id = AggregateID<Order>.Create();
        store.Send(new SubmitOrder(id, Info, items, 6, VoucherCodeProvider.Instance));
        return id;
    }

    /// <summary>
    /// Registers the payment under a fresh ID and returns that ID for later state or reference
    /// commands.
    /// </summary>
    public static AggregateID<Payment> Pay(this EventStore store, PaymentInfo info)
    {
        var id = AggregateID<Payment>.Create();
        store.Send(new RegisterPayment(id, info));
        return id;
    }

    /// <summary>
    /// Passes the amount in both amount positions. An empty item list becomes null rather than an
    /// empty array of IDs.
    /// </summary>
    public static CashPaymentInfo Cash(AggregateID<Order> order, decimal amount, decimal deposit = 0, PriceInfo tip = null, params OrderItem[] items) =>
        new(order, amount, amount, 0, deposit, tip, orderItems: items.Length == 0 ? null : items.Select(i => i.OrderItemID).ToArray());
}

public class OrderTests
{
    [Fact]
    public void OrderIsSubmittedExtendedChangedAndProjected()
    {
        var store = Shop.Start();
        // A 50 ticket with a deposit of 20; the child ticket added later is cancelled before the
        // checks.
        var ticket = Given.Ticket(50, deposit: 20);
        var id = store.Submit(ticket);
        var child = Given.Ticket(10);
        store.Send(new AddOrderItem(id, child, 6, VoucherCodeProvider.Instance));
        store.Send(new ChangeOrderInfo(id, Given.Info with { Remarks = "late" }));
        store.Send(new RequestOrderItemChange(id, ticket with { Text = LocalizableString.T("Adult") }));
        store.Send(new RequestOrderItemCancellation(id, child.OrderItemID));
        store.Send(new ConfirmReservation(id));

        var order = OrderProjection.Instance[id]!;
        Assert.Equal("late", order.Order.Remarks);
        Assert.Equal("Adult", (string)order[ticket.OrderItemID]!.OrderItem.Text);
        // The cancelled child no longer resolves by item ID but is still listed among the removed
        // entries.
        Assert.Null(OrderProjection.Instance[child.OrderItemID]);
        Assert.Equal(child, Assert.Single(order.RemovedOrderItemEntries).OrderItemEntry.OrderItem);
        var day = DateOnly.FromDateTime(order.Submitted.DateTime);
        // The lookup by submission day returns only the remaining ticket.
        Assert.Equal(ticket.OrderItemID, Assert.Single(OrderProjection.Instance[day]).OrderItem.OrderItemID);
        // With the child cancelled, the total is the ticket's 50, and the deposit needed is its
        // 20.
        Assert.Equal(50, order.TotalAmount.GrossAmount);
        Assert.Equal(20, order.NeededDepositAmount);
    }

    [Fact]
    public void CancelledOrderIsRestored()
    {
        var store = Shop.Start();
        var ticket = Given.Ticket(10);
        var id = store.Submit(ticket);

        store.Send(new RequestOrderCancellation(id, "ill"));
        var order = OrderProjection.Instance[id]!;
        // Cancellation marks the order and its item and brings the item amount to 0. Restoration
        // clears both flags and the reason, and brings back the 10.
        Assert.True(order.IsCanceled && order[ticket.OrderItemID]!.IsCanceled);
        Assert.Equal("ill", order.ReasonForCancellation);
        Assert.Equal(0, order.OrderItemAmount.GrossAmount);

        store.Send(new RequestCanceledOrderRestoration(id));
        Assert.False(order.IsCanceled || order[ticket.OrderItemID]!.IsCanceled);
        Assert.Null(order.ReasonForCancellation);
        Assert.Equal(10, order.OrderItemAmount.GrossAmount);
    }

    [Fact]
    public void SubmittingAnOrderTwiceOrAddingAnItemIdTwiceIsRefused()
    {
        var store = Shop.Start();
        var ticket = Given.Ticket(10);
        var id = store.Submit(ticket);

        // A second submit with the same order ID, and an added item reusing an existing item ID,
        // both throw.
        Assert.Throws<BCException<Order>>(() => store.Send(new SubmitOrder(id, Given.Info, new OrderItem[] { Given.Ticket(5) }, 6, VoucherCodeProvider.Instance)));
        Assert.Throws<BCException<Order>>(() => store.Send(new AddOrderItem(id, Given.Ticket(5) with { OrderItemID = ticket.OrderItemID }, 6, VoucherCodeProvider.Instance)));
        // Only the first SubmitOrder event is stored, so neither refusal appended anything.
        Assert.Single(store.Events);
        Assert.Single(OrderProjection.Instance[id]!.OrderItems);
    }

    [Fact]
    public void GeneratedCodesAreFoundIgnoringCase()
    {
        var store = Shop.Start();
        var voucher = Given.Voucher(30);
        var ticket = Given.Ticket(10);
        store.Submit(voucher, ticket);

        // A money voucher's code and a ticket's own code are each six characters long, and each is
        // found from its lower-case form.
        foreach (var (item, code) in new (OrderItem, string)[] { (voucher, voucher.VoucherInfo.Code.Code), (ticket, ticket.Code.Code) })
        {
            Assert.Equal(6, code.Length);
            Assert.Same(item, OrderProjection.Instance.GetOrderItemByVoucherCode(code.ToLowerInvariant())!.OrderItem);
        }
    }

    [Fact]
    public void ChangeOrCancellationOfAnItemNotInTheOrderIsRefused()
    {
        var store = Shop.Start();
        var cancelled = Given.Ticket(10);
        var id = store.Submit(cancelled, Given.Ticket(20));
        store.Send(new RequestOrderItemCancellation(id, cancelled.OrderItemID));

        // Changing an item that was never in the order and cancelling an already cancelled item
        // both throw.
        Assert.Throws<BCException<Order>>(() => store.Send(new RequestOrderItemChange(id, Given.Ticket(5))));
        Assert.Throws<BCException<Order>>(() => store.Send(new RequestOrderItemCancellation(id, cancelled.OrderItemID)));
    }

    [Fact]
    public void UsedMoneyVoucherIsNeitherChangedNorCancelledAndStaysWhenTheOrderIsCancelled()
    {
        var store = Shop.Start();
        var used = Given.Voucher(30);
        var unused = Given.Voucher(40);
        var id = store.Submit(used, unused);
        // Paying another order with the used voucher's code marks that voucher as used. The event
        // count is read afterwards so the next two commands can be shown to add nothing.
        store.Pay(new VoucherPaymentInfo(store.Submit(Given.Ticket(10)), 10, used.VoucherInfo.Code.Code, 0));
        var count = store.Events.Count;

        store.Send(new RequestOrderItemChange(id, used with { Text = LocalizableString.T("Other") }));
        store.Send(new RequestOrderItemCancellation(id, used.OrderItemID));
        // Change and cancellation of the used voucher are dropped without an exception and without
        // any event.
        Assert.Equal(count, store.Events.Count);

        // Cancelling the order skips the used voucher but cancels the unused one, whose voucher
        // entry is then gone from PaymentProjection.
        store.Send(new RequestOrderCancellation(id, "no"));
        Assert.False(OrderProjection.Instance[used.OrderItemID]!.IsCanceled);
        Assert.True(OrderProjection.Instance[unused.OrderItemID]!.IsCanceled);
        Assert.NotNull(PaymentProjection.Instance.GetVoucherEntry(used.VoucherInfo.Code.Code));
        Assert.Null(PaymentProjection.Instance.GetVoucherEntry(unused.VoucherInfo.Code.Code));
    }

    [Fact]
    public void ItemsTheCallerBlocksStayAndKeepTheOrderFromBeingRestored()
    {
        var store = Shop.Start();
        var free = Given.Ticket(10);
        var blocked = Given.Ticket(20);
        var unpaid = Given.Ticket(15);
        var id = store.Submit(free, blocked, unpaid);
        // A payment of 20 is spread over free (10) and blocked (20), 30 in all, so blocked is not
        // fully paid at first.
        store.Pay(Given.Cash(id, 20, items: [free, blocked]));
        // Unpaid is blocked too, but only blocked's state is checked below.
        CallerCancelOrderPM.Blocked.UnionWith([blocked.OrderItemID, unpaid.OrderItemID]);
        try
        {
            Assert.False(OrderProjection.Instance[id]!.IsPaidFully(blocked.OrderItemID));
            store.Send(new RequestOrderCancellation(id, "no"));
            Assert.True(OrderProjection.Instance[free.OrderItemID]!.IsCanceled);
            Assert.False(OrderProjection.Instance[blocked.OrderItemID]!.IsCanceled);
            // Once free is cancelled, blocked stays and counts as fully paid, so the 20 now covers
            // it alone.
            Assert.True(OrderProjection.Instance[id]!.IsPaidFully(blocked.OrderItemID));

            store.Send(new RequestCanceledOrderRestoration(id));
            // Because blocked items stay, restoration leaves the order cancelled.
            Assert.True(OrderProjection.Instance[id]!.IsCanceled);
        }
        finally
        {
            // Blocked is shared by every test, so it is cleared even when an assertion fails.
            CallerCancelOrderPM.Blocked.Clear();
        }
    }

    [Fact]
    public void RestoreIsRefusedWhileTheOrderIsNotCancelled()
    {
        var store = Shop.Start();
        var id = store.Submit(Given.Ticket(10));

        // Restoring an order that is not cancelled throws, and no CanceledOrderRestored event is
        // appended.
        Assert.Throws<BCException<Order>>(() => store.Send(new RequestCanceledOrderRestoration(id)));
        Assert.DoesNotContain(store.Events, e => e is CanceledOrderRestored);
    }

    [Fact]
    public void CommentsComeNewestFirst()
    {
        var store = Shop.Start();
        var id = store.Submit(Given.Ticket(10));
        var now = Time.NowLocal;
        store.Send(new SubmitOrderComment(id, new Comment(now, "called", false, false)));
        store.Send(new SubmitOrderComment(id, new Comment(now.Add(TimeSpan.FromHours(-1)), "wrote", true, false)));
        store.Send(new SubmitOrderComment(id, new Comment(now.Add(TimeSpan.FromHours(1)), "paid", false, true)));

        // Comments are ordered by their timestamp, newest first (+1 h, now, -1 h), not by the
        // order in which they were sent.
        Assert.Equal(new[] { "paid", "called", "wrote" }, OrderProjection.Instance.GetOrderedCommentsByID(id).Select(c => c.Message));
    }

    [Fact]
    public void PrintedItemIsMarked()
    {
        var store = Shop.Start();
        var ticket = Given.Ticket(10);
        var other = Given.Ticket(10);
        var id = store.Submit(ticket, other);
        // Printing one item marks only that item and records today as its last print date.
        store.Send(new PrintOrderItem(id, ticket.OrderItemID));

        var entry = OrderProjection.Instance[ticket.OrderItemID]!;
        Assert.True(entry.IsPrinted);
        Assert.Equal(Time.Today, entry.LastPrinted);
        Assert.False(OrderProjection.Instance[other.OrderItemID]!.IsPrinted);
    }

    [Fact]
    public void OrderContainsEveryTermOfTheQuery()
    {
        var store = Shop.Start();
        var order = OrderProjection.Instance[store.Submit(Given.Ticket(10))]!;

        // A null query matches. Otherwise each term has to be found, in any order and without
        // regard to case, in the name, the email or the short submission date, so "ann bob" fails
        // on bob.
        Assert.True(order.Contains(null));
        Assert.True(order.Contains("lee ANN"));
        Assert.True(order.Contains("example.org " + order.Submitted.ToString("d")));
        Assert.False(order.Contains("ann bob"));
    }
}
