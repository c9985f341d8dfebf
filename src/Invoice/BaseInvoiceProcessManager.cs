/*
 * Turns order and payment events into invoice commands. When an order is invoiced, changed,
 * cancelled or restored, or a payment carries a fee or tip, it reverses the latest invoice and
 * issues a replacement built from the current order state. Order state comes from the
 * InvoicePMHelper projection and existing invoices from the InvoiceProjection. Successful payments
 * arrive through the payment projection's PaymentSuccessful event, which only parks the payment in
 * NewPayment until a PaymentRegistered or PaymentStateSet handler takes it. Every issued invoice
 * lists the current order items plus the fee and tip lines of all payments recorded so far for
 * that order, and a reversal copies the previous invoice with negated amounts. Subclasses decide
 * when a repeated request needs a reissue, and they supply numbering, number ranges and item
 * texts.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice.Command;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Order.Command;
using ALBELOR.ContextComponents.Shop.BC.Order.Event;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using ALBELOR.ContextComponents.Shop.BC.Payment.Event;
using ALBELOR.ES;
using ALBELOR.Sys;
using System.Text;
using static ALBELOR.ContextComponents.Shop.BC.Invoice.InvoiceProjection;
using static ALBELOR.ContextComponents.Shop.BC.Payment.PaymentProjection;

namespace ALBELOR.ContextComponents.Shop.BC.Invoice;

public abstract class BaseInvoiceProcessManager : ProjectionBasedProcessManager
{
    protected readonly InvoicePMHelper OrderHelper;
    protected readonly InvoiceProjection Invoices;
    protected readonly PaymentProjection Payments;
    /// <summary>
    /// Every successful payment seen so far, for all orders. It only grows, and each new invoice
    /// picks its own order's entries from it to add fee and tip lines.
    /// </summary>
    private readonly List<PaymentEntry> SuccessfulPayments = new();
    /// <summary>
    /// Hand-off slot between the PaymentSuccessful callback and the next payment event handler. It
    /// holds at most one payment and is cleared when read.
    /// </summary>
    private PaymentEntry? NewPayment;

    public BaseInvoiceProcessManager(InvoicePMHelper orderHelper, InvoiceProjection invoices, PaymentProjection payments)
    {
        OrderHelper = orderHelper;
        Invoices = invoices;
        Payments = payments;
        
        // This subscription is what fills NewPayment; without it the payment handlers never
        // produce commands.
        Payments.PaymentSuccessful += NewSuccessfulPayment;
    }

    private void NewSuccessfulPayment(PaymentEntry payment)
    {
        NewPayment = payment;
    }

    /// <summary>
    /// With no invoice yet, the order is invoiced outright. Otherwise the subclass's NeedsReissue
    /// decides, and a reissue first reverses the latest invoice unless that one is already a
    /// reversion. An order unknown to the helper yields nothing.
    /// </summary>
    private IEnumerable<IAggregateCommand> On(InvoiceRequested @event)
    {
        var latestEntry = Invoices[@event.ID]?.LatestEntry;
        var order = OrderHelper[@event.ID];
        if (order is null)
            yield break;
        var newInvoice = GetNewInvoiceInfo(@event.ID, order.CurrentOrderItems.ToArray(), order.CurrentInfo?.Contact, Time.Today);
        if (latestEntry is null)
        {
            yield return new IssueInvoice(AggregateID<Invoice>.Create(), newInvoice, NumberProvider);
        }
        else if (NeedsReissue(latestEntry.Info, order)) 
        {
            if (!latestEntry.IsReversion)
                yield return new ReverseInvoice(AggregateID<Invoice>.Create(), latestEntry.InvoiceID, GetRevertedInfo(latestEntry), NumberProvider);
            // Items here include payment fee and tip lines, so a replacement is skipped only when
            // neither order items nor such lines remain, leaving the order with just the reversal.
            if ((newInvoice.Items?.Length ?? 0) > 0)
                yield return new IssueInvoice(AggregateID<Invoice>.Create(), newInvoice, NumberProvider);
        }
    }

    protected abstract IInvoiceNumberProvider NumberProvider { get; }

    /// <summary>
    /// Asked only when the order already has an invoice entry, with that entry's info and the
    /// helper's current order state.
    /// </summary>
    protected abstract bool NeedsReissue(InvoiceInfo lastInvoice, InvoicePMHelper.OrderEntry order);

    /// <summary>
    /// Acts only while the latest invoice is not a reversion. That invoice is reversed even when
    /// the order is unknown to the helper, and a replacement is issued only if items outside the
    /// event's OrderItemIDs remain.
    /// </summary>
    private IEnumerable<IAggregateCommand> On(OrderCanceled @event)
    {
        var latestEntry = Invoices[@event.ID]?.LatestEntry;
        if (latestEntry != null && !latestEntry.IsReversion)
        {
            yield return new ReverseInvoice(AggregateID<Invoice>.Create(), latestEntry.InvoiceID, GetRevertedInfo(latestEntry), NumberProvider);
            var order = OrderHelper[@event.ID];
            if (order is null)
                yield break;
            // For an order with items A, B and C and a cancel event naming B, the new invoice
            // lists A and C; if all three are named, only the reversal is produced.
            var remainingItems = order.CurrentOrderItems.Where(w => !@event.OrderItemIDs.Contains(w.OrderItemID)).ToArray();
            if (remainingItems.Any())
            {
                var newInvoice = GetNewInvoiceInfo(@event.ID, remainingItems, order.CurrentInfo.Contact, Time.Today);
                yield return new IssueInvoice(AggregateID<Invoice>.Create(), newInvoice, NumberProvider);
            }
        }
    }

    /// <summary>
    /// Unlike cancellation, the replacement is issued even when no active invoice exists, as long
    /// as the order is known; an active one is reversed first.
    /// </summary>
    private IEnumerable<IAggregateCommand> On(CanceledOrderRestored @event)
    {
        var latestEntry = Invoices[@event.ID]?.LatestEntry;
        if (latestEntry != null && !latestEntry.IsReversion)
            yield return new ReverseInvoice(AggregateID<Invoice>.Create(), latestEntry.InvoiceID, GetRevertedInfo(latestEntry), NumberProvider);
        var order = OrderHelper[@event.ID];
        if (order is null)
            yield break;
        var newInvoice = GetNewInvoiceInfo(@event.ID, order.CurrentOrderItems.ToArray(), order.CurrentInfo.Contact, Time.Today);
        yield return new IssueInvoice(AggregateID<Invoice>.Create(), newInvoice, NumberProvider);
    }

    private IEnumerable<IAggregateCommand> On(PaymentRegistered @event) => PotentiallyAddNewPayment();

    private IEnumerable<IAggregateCommand> On(PaymentStateSet @event) => PotentiallyAddNewPayment();

    /// <summary>
    /// Takes and clears NewPayment, so a payment event with no new callback before it does nothing.
    /// </summary>
    private IEnumerable<IAggregateCommand> PotentiallyAddNewPayment()
    {
        var payment = NewPayment;
        NewPayment = null;
        if (payment is null)
            yield break;
        
        // The payment is recorded before the amount check so that later invoices for the order
        // still include it, even when it does not trigger a reissue now.
        SuccessfulPayments.Add(payment);

        // Only fees and tips become invoice lines, so a payment with both at zero leaves the
        // current invoice correct.
        if (payment.PaymentInfo.Fee.GrossAmount == decimal.Zero && payment.PaymentInfo.Tip.GrossAmount == decimal.Zero)
            yield break;

        var latestEntry = Invoices[payment.PaymentInfo.OrderID]?.LatestEntry;
        // Without an active invoice there is nothing to correct; the payment's lines appear in the
        // order's next issued invoice.
        if (latestEntry is null || latestEntry.IsReversion)
            yield break;

        yield return new ReverseInvoice(AggregateID<Invoice>.Create(), latestEntry.InvoiceID, GetRevertedInfo(latestEntry), NumberProvider);
        var order = OrderHelper[payment.PaymentInfo.OrderID];
        if (order is null)
            yield break;
        var newInvoice = GetNewInvoiceInfo(payment.PaymentInfo.OrderID, order.CurrentOrderItems.ToArray(), order.CurrentInfo.Contact, Time.Today);
        yield return new IssueInvoice(AggregateID<Invoice>.Create(), newInvoice, NumberProvider);
    }

    /// <summary>
    /// Builds the reversal. Every line becomes a single line at the negated gross amount and the
    /// same VAT rate, so a 119.00 gross line at 19% becomes -119.00 at 19%. Order, address,
    /// language and deposit are kept through the with copy, while the date and number range are
    /// replaced.
    /// </summary>
    private InvoiceInfo GetRevertedInfo(InvoiceEntry latestEntry)
    {
        return latestEntry.Info with
        {
            Items = latestEntry.Info.Items.Select(oldItem =>
            {
                var fullPrice = oldItem.TotalAmount;
                var newPrice = PriceInfo.FromGross(-fullPrice.GrossAmount, fullPrice.VatPercent);
                return InvoiceItem.Single(oldItem.Text, null, newPrice);
            }).ToArray(),
            Date = Time.Today,
            NumberRange = GetReversionNumberRange(latestEntry.Info.NumberRange)
        };
    }

    /// <summary>
    /// Each order item goes through CustomTransformItem first and falls back to TransformItem only
    /// when that returns null. Payment lines follow after all order items. DepositAmount adds
    /// NeededDepositAmount over the items that implement INeedDeposit.
    /// </summary>
    private InvoiceInfo GetNewInvoiceInfo(AggregateID<Order.Order> orderID, OrderItem[] items, ContactInfo contact, DateOnly date)
    {
        return new()
        {
            Items = items.SelectMany(i => CustomTransformItem(i) ?? TransformItem(i))
                .Concat(SuccessfulPayments.Where(p => p.PaymentInfo.OrderID == orderID).SelectMany(TransformPayment)).ToArray(),
            DepositAmount = items.OfType<INeedDeposit>().Sum(s => s.NeededDepositAmount),
            Date = date,
            NumberRange = GetNumberRange(items),
            OrderID = orderID,
            Address = BuildAddress(contact),
            Language = contact.Language
        };
    }
    
    /// <summary>
    /// A non-null sequence replaces the default line for that item entirely, and an empty sequence
    /// drops the item from the invoice.
    /// </summary>
    protected virtual IEnumerable<InvoiceItem>? CustomTransformItem(OrderItem item) => null;

    /// <summary>
    /// Value items supply the total and sub-amounts, and quantity items the unit price and count.
    /// An item that is neither gives a zero line with quantity 1. A value item of 50.00 without
    /// quantity info gives unit 50.00, quantity 1, total 50.00.
    /// </summary>
    private IEnumerable<InvoiceItem> TransformItem(OrderItem item)
    {
        var valueItem = item as IValueOrderItem;
        var quantityItem = item as IQuantityOrderItem;
        var vi = valueItem?.ValueInfo;
        var qi = quantityItem?.QuantityInfo;

        var total = vi?.Amount ?? PriceInfo.Zero;
        var subamounts = vi?.SubAmounts ?? Array.Empty<PriceItem>();
        
        yield return new(GetTitle(item), subamounts, qi?.SingleItemAmount ?? total, qi?.Quantity ?? 1, total);
    }

    /// <summary>
    /// A positive fee is labelled as a fee and a negative one as a discount, both naming the
    /// payment method. A tip adds its own line, and a payment with neither yields nothing.
    /// </summary>
    private IEnumerable<InvoiceItem> TransformPayment(PaymentEntry payment)
    {
        var info = payment.PaymentInfo;
        if (info.Fee.GrossAmount != decimal.Zero)
        {
            var text = info.Fee.GrossAmount > decimal.Zero
                ? Tr.Fee2(PaymentHandlingTypeTranslations.T(info.PaymentMethod))
                : Tr.Discount2(PaymentHandlingTypeTranslations.T(info.PaymentMethod));
            yield return new(TransformString(text), null, info.Fee, 1, info.Fee);
        }
        if (info.Tip.GrossAmount != decimal.Zero)
            yield return new(TransformString(Tr.Tip), null, info.Tip, 1, info.Tip);
    }

    /// <summary>
    /// Uses the text for Languages.Current as the base value and stores overrides only for
    /// languages whose text differs from it, so languages with identical text fall back to the
    /// base.
    /// </summary>
    public static LocalizableString TransformString(InternationalString internationalString)
    {
        var currentLanguageText = internationalString.GetText(Languages.Current);
        var newString = LocalizableString.T(currentLanguageText);
        foreach (var lang in Enum.GetValues<Languages>())
        {
            var text = internationalString.GetText(lang);
            if (text != currentLanguageText)
                newString.SetValue(lang, text);
        }
        return newString;
    }

    /// <summary>
    /// Empty parts are skipped, including joined ones: a contact with no names gives " " for the
    /// first line, which is whitespace and is left out. Every kept line, the last included, ends
    /// with a line break.
    /// </summary>
    protected virtual string BuildAddress(ContactInfo contact)
    {
        var sb = new StringBuilder();
        void NewLine(string line)
        {
            if (!string.IsNullOrWhiteSpace(line))
                sb.AppendLine(line);
        }
                
        NewLine(contact.FirstName + " " + contact.LastName);
        NewLine(contact.Company);
        NewLine(contact.AddressLine1);
        NewLine(contact.AddressLine2);
        NewLine(contact.ZIP + " " + contact.City);
        NewLine(contact.StateRegion);
        NewLine(contact.Country);
        return sb.ToString();
    }

    protected virtual LocalizableString GetTitle(OrderItem item) => item.Text;

    /// <summary>
    /// By default every invoice and reversal goes in range "1"; subclasses can choose ranges by the
    /// items or by the original range.
    /// </summary>
    protected virtual string GetNumberRange(OrderItem[] orderItems) => "1";
    protected virtual string GetReversionNumberRange(string originalNumberRange) => "1";
}
