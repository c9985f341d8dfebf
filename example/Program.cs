// The caller's part: start the runtime, hand in what a caller must, send commands, print read models.
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Invoice.Command;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Order.Command;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using ALBELOR.ContextComponents.Shop.BC.Payment.Command;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Command;
using ALBELOR.ContextComponents.Shop.BC.TaxRate;
using ALBELOR.ContextComponents.Shop.BC.TaxRate.Command;
using ALBELOR.ES;
using ALBELOR.Sys;

// Hands in the assembly that holds Order and this program's own assembly, which declares
// ExampleCancelOrderPM and ExampleInvoicePM below.
var store = new EventStore(typeof(Order).Assembly, typeof(ExampleInvoicePM).Assembly);

var taxRate = AggregateID<TaxRate>.Create();
// The 19 % tax rate is registered before any price refers to taxRate by its ID.
store.Send(new RegisterTaxRate(taxRate, new TaxRateInfo(0.19m)));

var catalog = AggregateID<ProductCatalog>.Create();
var shipping = AggregateID<Product>.Create();
var today = Time.Today;
// The catalog is valid from today until the same day one year later.
store.Send(new AddProductCatalog(catalog, new ProductCatalogInfo("Shop", today, today.AddYears(1))));
// Null begin and end leave the product's own validity open, and it has no sub-products; its ID is
// reused for the shipping item.
store.Send(new AddProduct(catalog, shipping, new Product(new ProductInfo(LocalizableString.T("Shipping", "Versand"), null, null, []))));

var order = AggregateID<Order>.Create();
var contact = new ContactInfo("Ada", "Lovelace", null, "ada@example.org", null, null, "1 Analytical Road", null,
    default, "12345", "London", "UK", null, Languages.English);
var voucher = new MoneyVoucherOrderItem(AggregateID<OrderItem>.Create(), LocalizableString.T("Money voucher"), default,
    VoucherInfo.New(today.AddYears(3)), 50.00m);
// ProductPriceDefinition.Gross makes 4.90 the given amount, so the net of 0 is not the price used.
var shippingPrice = PriceInfo.FromProductPrice(new ProductPrice(ProductPriceDefinition.Gross, taxRate, 4.90m, 0));
var shippingItem = new ShippingOrderItem(AggregateID<OrderItem>.Create(), LocalizableString.T("Shipping"), shipping,
    shippingPrice, ShippingMethod.Online);
store.Send(new SubmitOrder(order, new OrderInfo(contact, null), [voucher, shippingItem], 8, VoucherCodeProvider.Instance));

var tip = PriceInfo.FromGross(2.00m);
// The tip is added on top of the order's gross total because a payment's Amount includes its tip;
// for a total of 54.90 this gives 56.90.
var due = OrderProjection.Instance[order]!.TotalAmount.GrossAmount + tip.GrossAmount;
store.Send(new RegisterPayment(AggregateID<Payment>.Create(), new CashPaymentInfo(order, due, due, 0, 0, tip)));

// Requesting the invoice before the loop lets the projection list the invoices that are printed
// next.
store.Send(new RequestInvoice(order));
foreach (var invoice in InvoiceProjection.Instance[order].Invoices)
    store.Send(new PrintInvoice(invoice.InvoiceID));

// The order entry is read again after payment and invoicing so the printed figures include them.
var entry = OrderProjection.Instance[order]!;
Console.WriteLine($"Order total: {entry.TotalAmount.GrossAmount:0.00} (VAT {entry.TotalAmount.VatAmount:0.00})");
Console.WriteLine($"Paid: {entry.PaidAmount:0.00}, unpaid: {entry.UnpaidAmount:0.00}");
var code = voucher.VoucherInfo.Code.Code;
Console.WriteLine($"Voucher {code}: remaining {PaymentProjection.Instance.GetVoucherEntry(code)!.RemainingValue:0.00}");
foreach (var invoice in InvoiceProjection.Instance[order].OrderedInvoices)
{
    Console.WriteLine($"Invoice {invoice.Info.Number} of {invoice.Info.Date:yyyy-MM-dd}, printed: {invoice.IsPrinted}, total {invoice.TotalAmount.GrossAmount:0.00}");
    foreach (var item in invoice.Info.Items)
        Console.WriteLine($"  {item.Text,-20} {item.TotalAmount.GrossAmount,8:0.00}");
}

/// <summary>
/// The caller's cancellation rules: no item is held back beyond the shop's own rules.
/// </summary>
class ExampleCancelOrderPM(OrderProjection orders, PaymentProjection payments) : CancelOrderBasePM(orders, payments)
{
    /// <summary>
    /// Returning false from all three hooks holds no item back beyond the base rules.
    /// </summary>
    protected override bool IsOrderItemUnremovableHook(OrderItemEntry entry) => false;
    protected override bool IsOrderItemUnchangeableHook(OrderItemEntry entry) => false;
    protected override bool IsOrderItemNotRestorableHook(OrderItemEntry entry) => false;
}

/// <summary>
/// The caller's invoicing: numbers per month, a new invoice whenever the order changed since the last one.
/// </summary>
class ExampleInvoicePM(InvoicePMHelper helper, InvoiceProjection invoices, PaymentProjection payments)
    : BaseInvoiceProcessManager(helper, invoices, payments)
{
    /// <summary>
    /// Invoice numbers come from a range that runs per month.
    /// </summary>
    protected override IInvoiceNumberProvider NumberProvider => MonthInvoiceNumberRangeProvider.Instance;
    /// <summary>
    /// A new invoice is issued only when the order changed after the last one.
    /// </summary>
    protected override bool NeedsReissue(InvoiceInfo lastInvoice, InvoicePMHelper.OrderEntry order) => order.ChangedSinceLastInvoice;
}
