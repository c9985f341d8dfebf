/*
 * Tracks one submitted order item for queries: how much of it is paid, its print and cancel flags,
 * and the point of sale it started at. Order-level data is not stored here; it is looked up
 * through the OrderProjection singleton by OrderID on each access.
 */
#nullable enable
using ALBELOR.ES;
using ALBELOR.MQ;

namespace ALBELOR.ContextComponents.Shop.BC.Order; 

public class OrderItemEntry
{
    public AggregateID<Order> OrderID { get; }
	
	public OrderItem OrderItem { get; internal set ; }
    
    public DateTimeOffset Submitted { get; }
    
    /// <summary>
    /// The null-forgiving operator hides a real null when the projection has no entry for OrderID.
    /// </summary>
    public OrderInfo OrderInfo => GetOrderEntry()?.Order!;

    public OrderEntry? GetOrderEntry() => OrderProjection.Instance[OrderID];

    public bool IsPrinted { get; internal set; }
    public DateOnly LastPrinted { get; internal set; }
    public bool IsCanceled { get; internal set; }
    
    public PointOfSale InitialPointOfSale { get; }

    public decimal PaidAmount { get; internal set; } = decimal.Zero;
    
    /// <summary>
    /// Items that do not implement IValueOrderItem count as zero total, so they always report fully
    /// paid.
    /// </summary>
    public decimal TotalAmount => (OrderItem as IValueOrderItem)?.ValueInfo.Amount.GrossAmount ?? decimal.Zero;
    /// <summary>
    /// Clamped at zero so overpayment never yields a negative balance; for example, total 50 and
    /// paid 60 gives 0.
    /// </summary>
    public decimal UnpaidAmount => Math.Max(decimal.Zero, TotalAmount - PaidAmount);

    public bool IsPaidFully => UnpaidAmount <= decimal.Zero;
    
    public OrderItemEntry(AggregateID<Order> orderID, OrderItem orderItem, DateTimeOffset submitted)
    {
        OrderID = orderID;
        OrderItem = orderItem;
        Submitted = submitted;
        // Captured once at construction; later replacements of OrderItem leave it unchanged.
        InitialPointOfSale = OrderItem.PointOfSaleForLastChange;
    }

}
