/*
 * Holds a discount's data and the rule for pricing an order item with it. A restriction decides
 * which items qualify, and its ApplyDiscount method returns the item's new value with a record of
 * the reduction used.
 */
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Discount;

public record DiscountInfo(string Group, LocalizableString Title, IDiscountRestriction? Discountable, DateOnly StartDate, DateOnly EndDate, Reduction Reduction, CouponInfo? CouponInfo) : ITransferObject
{
    /// <summary>
    /// Runs from today for fourteen days, with a zero absolute reduction and no coupon.
    /// </summary>
    public static DiscountInfo Default => new(string.Empty, LocalizableString.T(null), null, Time.Today, Time.Today.AddDays(14), AbsoluteReduction.Default, null);
}

public interface IDiscountRestriction : ITransferObject
{
    bool IsDiscountable(OrderItem orderItem);

    (IValueInfo, ReductionInfo?) ApplyDiscount(OrderItem orderItem, DiscountProjection.DiscountEntry? discount)
    {
        // An item that doesn't qualify or lacks either interface keeps its value, or gets
        // ValueInfo.Default if it has none, with no reduction info.
        if (!IsDiscountable(orderItem) || orderItem is not IDiscountableOrderItem or not IValueOrderItem)
            return ((orderItem as IValueOrderItem)?.ValueInfo ?? ValueInfo.Default, null);

        var item = (IValueOrderItem) orderItem;
        var oldPrice = item.ValueInfo.Amount;
        // A null discount leaves the price unchanged.
        var newValue = discount?.Info.Reduction?.UseReduction(new ValueInfo(oldPrice)) ?? new ValueInfo(oldPrice);
        // The pre-reduction amount is kept so the original price stays visible.
        var reductionInfo = discount is null ? null : new ReductionInfo(discount.DiscountID, discount.Info.Title, discount.Info.Reduction, oldPrice);

        return (newValue, reductionInfo);
    }
}
