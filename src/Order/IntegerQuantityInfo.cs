namespace ALBELOR.ContextComponents.Shop.BC.Order;

using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ES;

/// <summary>
/// TransferObject: Value object. Describes a quantity of items and the price for one item.
/// Contains convenience calculations to calculate the price total via item quantity and individual price.
/// </summary>
/// <param name="Quantity">The item quantity</param>
/// <param name="SingleItemAmount">The price for each single item</param>
public record IntegerQuantityInfo(int Quantity, PriceInfo SingleItemAmount) : IQuantityInfo, ITransferObject {

    /// <inheritdoc cref="Order.IQuantityInfo.Quantity"/>
    decimal IQuantityInfo.Quantity => Quantity;

    /// <summary>
    /// Returns a <see cref="IntegerQuantityInfo"/> instance that represents 'no quantity' consisting of a quantity of 0 and a price amount of 0.00€.
    /// </summary>
    public static IntegerQuantityInfo Default { get => new(default, PriceInfo.Zero); }
}
