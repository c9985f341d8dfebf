using ALBELOR.ContextComponents.Shop.BC.Account;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using ALBELOR.ES;
using ALBELOR.Sys;
using Xunit;

// Projection<T>.Instance is static: the tests share it, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shop.BC.Tests;

/// <summary>
/// Starts the runtime over the Shop and the caller's parts below, as a caller does.
/// </summary>
public static class Shop
{
    public static EventStore Start() => new(typeof(Order).Assembly, typeof(Shop).Assembly);
}

/// <summary>
/// The caller's cancellation manager: every item may be removed, changed and restored, except the
/// items of the Blocked set.
/// </summary>
public class CallerCancelOrderPM(OrderProjection orders, PaymentProjection payments) : CancelOrderBasePM(orders, payments)
{
    public static readonly HashSet<AggregateID<OrderItem>> Blocked = new();

    protected override bool IsOrderItemUnremovableHook(OrderItemEntry entry) => Blocked.Contains(entry.OrderItem.OrderItemID);
    protected override bool IsOrderItemUnchangeableHook(OrderItemEntry entry) => Blocked.Contains(entry.OrderItem.OrderItemID);
    protected override bool IsOrderItemNotRestorableHook(OrderItemEntry entry) => Blocked.Contains(entry.OrderItem.OrderItemID);
}

/// <summary>
/// The caller's invoice manager: month number ranges, reissue when the order or an item changed.
/// </summary>
public class CallerInvoicePM(InvoicePMHelper helper, InvoiceProjection invoices, PaymentProjection payments)
    : BaseInvoiceProcessManager(helper, invoices, payments)
{
    protected override IInvoiceNumberProvider NumberProvider => MonthInvoiceNumberRangeProvider.Instance;

    protected override bool NeedsReissue(InvoiceInfo lastInvoice, InvoicePMHelper.OrderEntry order) =>
        order.ChangedSinceLastInvoice || order.AllOrderItems.Any(i => i.ChangedSinceLastInvoice);
}

public record CallerAccountOwner(Guid ID) : IAccountOwner
{
    public Guid GetGuid() => ID;
}

/// <summary>
/// A caller's ticket: a value of quantity times single price, a code, a needed deposit; discountable.
/// </summary>
public record TicketItem : OrderItem, IValueOrderItem, IIntegerQuantityOrderItem, INeedDeposit, ICodeOrderItem, IDiscountableOrderItem
{
    public TicketItem(AggregateID<OrderItem> id, string text, PriceInfo single, int quantity = 1, decimal deposit = 0)
        : base(id, LocalizableString.T(text), default)
    {
        ValueInfo = new ValueInfo(single).ApplyQuantity(quantity, out var quantityInfo);
        QuantityInfo = quantityInfo;
        NeededDepositAmount = deposit;
        Code = CodeInfo.Default;
    }

    public IValueInfo ValueInfo { get; init; }
    public IntegerQuantityInfo QuantityInfo { get; init; }
    public decimal NeededDepositAmount { get; init; }
    public CodeInfo Code { get; init; }
}

/// <summary>
/// A caller's service voucher: redeemed by a service voucher payment.
/// </summary>
public record ServiceVoucherItem : OrderItem, IServiceVoucherOrderItem, IVoucherOrderItem, IValueOrderItem
{
    public ServiceVoucherItem(AggregateID<OrderItem> id, string text, decimal gross)
        : base(id, LocalizableString.T(text), default)
    {
        VoucherInfo = VoucherInfo.New(new DateOnly(2099, 12, 31));
        ValueInfo = new ValueInfo(PriceInfo.FromGross(gross));
    }

    public VoucherInfo VoucherInfo { get; init; }
    public IValueInfo ValueInfo { get; init; }
}
