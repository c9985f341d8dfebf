namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// An order item that needs a deposit to be paid.
/// </summary>
public interface INeedDeposit
{
    /// <summary>
    /// Gets the deposit amount the item needs.
    /// </summary>
    decimal NeededDepositAmount { get; }
}
