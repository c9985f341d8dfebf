/*
 * Tests the payment context. Payments are requested or registered against orders from the Given
 * helpers, moved through PaymentState, given reference numbers and remarks, and read back from
 * PaymentProjection by reference number, order, payment ID and voucher code. OrderProjection shows
 * how much each order and item is paid. The state test tries every pair of states on a fresh
 * payment and compares the event count and the resulting state with a table of allowed steps.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Order.Command;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using ALBELOR.ContextComponents.Shop.BC.Payment.Command;
using ALBELOR.ES;
using ALBELOR.Sys;
using Xunit;
using static ALBELOR.ContextComponents.Shop.BC.Payment.PaymentState;

namespace Shop.BC.Tests;

public class PaymentTests
{
    [Fact]
    public void RequestedPaymentSucceedsAndPaysTheOrder()
    {
        var store = Shop.Start();
        var order = store.Submit(Given.Ticket(30), Given.Ticket(20));
        var id = AggregateID<Payment>.Create();
        // One engine payment of 50 covers both tickets, 30 + 20.
        store.Send(new RequestPayment(id, new EnginePaymentInfo(order, 50, EnginePaymentHandlingType.CreditCard, 0)));
        store.Send(new SetPaymentState(id, Succeeded, new CreditCardInfo("1234", "Ann Lee", "Visa", "12/30")));
        store.Send(new SetPaymentReferenceNumber(id, "CC-1"));
        store.Send(new SetPaymentRemark(id, "on time"));

        var payment = PaymentProjection.Instance["CC-1"]!;
        // The lookups by reference number and by order return the same object.
        Assert.Same(payment, Assert.Single(PaymentProjection.Instance[order]));
        Assert.Equal((id, Succeeded, "on time", "1234"), (payment.PaymentID, payment.State, payment.Remark, payment.CreditCardInfo.CardNumberLastDigits));
        Assert.Equal(0, OrderProjection.Instance[order]!.UnpaidAmount);
        // Each item's paid amount equals its total once the payment succeeds.
        Assert.All(OrderProjection.Instance[order]!.OrderItems, e => Assert.Equal(e.TotalAmount, e.PaidAmount));
    }

    [Fact]
    public void PaymentStateChangesOnlyAlongItsAllowedSteps()
    {
        var store = Shop.Start();
        var order = store.Submit(Given.Ticket(10));
        // Any pair not listed here, including a state to itself, must append no event and leave
        // the state unchanged.
        var allowed = new[]
        {
            (Requested, Succeeded), (Requested, Failed), (Requested, Pending), (Requested, Authorized),
            (Pending, Succeeded), (Pending, Failed), (Pending, Authorized),
            (Authorized, Succeeded), (Authorized, Failed), (Authorized, Pending),
        };

        foreach (var from in Enum.GetValues<PaymentState>())
            foreach (var to in Enum.GetValues<PaymentState>())
            {
                var id = AggregateID<Payment>.Create();
                store.Send(new RequestPayment(id, new EnginePaymentInfo(order, 10, EnginePaymentHandlingType.PayPal, 0)));
                // A payment starts as Requested, so one SetPaymentState reaches each other
                // starting state. The count is read afterwards so only the step under test is
                // measured.
                if (from != Requested)
                    store.Send(new SetPaymentState(id, from, default));
                var count = store.Events.Count;

                store.Send(new SetPaymentState(id, to, default));
                var ok = allowed.Contains((from, to));
                // A refused step throws nothing; it only leaves the event count and the state as
                // they were.
                Assert.Equal(ok ? count + 1 : count, store.Events.Count);
                Assert.Equal(ok ? to : from, PaymentProjection.Instance[id]!.State);
            }
    }

    [Fact]
    public void ReferenceNumberUsedTwiceKeepsItsFirstPayment()
    {
        var store = Shop.Start();
        var order = store.Submit(Given.Ticket(10));
        var first = store.Pay(Given.Cash(order, 4));
        var second = store.Pay(Given.Cash(order, 6));
        store.Send(new SetPaymentReferenceNumber(first, "R-1"));
        store.Send(new SetPaymentReferenceNumber(second, "R-1"));

        Assert.Equal(first, PaymentProjection.Instance["R-1"]!.PaymentID);
        // The second payment keeps a null reference number, and "R-1" still points to the first.
        Assert.Null(PaymentProjection.Instance[second]!.ReferenceNumber);
    }

    [Fact]
    public void VoucherPaymentsLowerTheMoneyVoucherRemainingValue()
    {
        var store = Shop.Start();
        var voucher = Given.Voucher(30);
        var voucherOrder = store.Submit(voucher);
        var order = store.Submit(Given.Ticket(50));
        var code = voucher.VoucherInfo.Code.Code;
        store.Pay(new VoucherPaymentInfo(order, 10, code, 0));
        // The code is matched without regard to case. 10 + 5 used leaves 15 of the 30, and the
        // order shows 15 paid.
        store.Pay(new VoucherPaymentInfo(order, 5, code.ToLowerInvariant(), 0));

        var entry = PaymentProjection.Instance.GetVoucherEntry(code)!;
        Assert.True(entry.IsUsed);
        Assert.Equal(15, entry.RemainingValue);
        Assert.Equal(15, OrderProjection.Instance[order]!.PaidAmount);

        // Refunded to the voucher, which may then be changed; its payments stay.
        store.Pay(new VoucherPaymentInfo(order, -15, code, 0));
        store.Send(new RequestOrderItemChange(voucherOrder, voucher with { Text = LocalizableString.T("Gift") }));
        // The refund of -15 is counted among the voucher's payments, giving three.
        Assert.Equal(3, PaymentProjection.Instance.GetVoucherEntry(code)!.Payments.Count());
    }

    [Fact]
    public void SingleItemPaymentPaysThatItemWithoutItsTipAndUpToItsTotal()
    {
        var store = Shop.Start();
        var ticket = Given.Ticket(50);
        var other = Given.Ticket(20);
        var order = store.Submit(ticket, other);

        // The 5 tip is left out, so 30 of the 35 goes to the ticket. The next 40 stops at the
        // ticket's 50, and the other ticket stays at 0.
        store.Pay(Given.Cash(order, 35, tip: PriceInfo.FromGross(5), items: ticket));
        Assert.Equal(30, OrderProjection.Instance[ticket.OrderItemID]!.PaidAmount);
        store.Pay(Given.Cash(order, 40, items: ticket));
        Assert.Equal(50, OrderProjection.Instance[ticket.OrderItemID]!.PaidAmount);
        Assert.Equal(0, OrderProjection.Instance[other.OrderItemID]!.PaidAmount);
    }

    [Fact]
    public void ServiceVoucherPaymentRedeemsItsVoucher()
    {
        var store = Shop.Start();
        var voucher = new ServiceVoucherItem(Given.Item(), "Massage", 40);
        store.Submit(voucher);
        var ticket = Given.Ticket(40);
        var order = store.Submit(ticket);
        var day = new DateOnly(2030, 5, 1);
        // The service voucher is redeemed on the given day in payment for the listed ticket.
        store.Pay(new ServiceVoucherPaymentInfo(order, 40, voucher.VoucherInfo.Code.Code, day, 0, orderItems: new[] { ticket.OrderItemID }));

        var entry = OrderProjection.Instance.GetServiceVoucherByUsedTicket(ticket.OrderItemID)!;
        // The projection holds the submitted item object, and the test reads Redemption from that
        // same instance.
        Assert.Same(voucher, entry.OrderItem);
        Assert.Equal(ticket.OrderItemID, entry.ResultingTicket);
        Assert.Equal(day, voucher.VoucherInfo.Redemption);
    }
}
