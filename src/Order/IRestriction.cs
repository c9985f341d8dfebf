namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// A rule limiting the dates and times on which an order item is valid.
/// </summary>
public interface IRestriction
{
    /// <summary>
    /// Returns true when the date is allowed.
    /// </summary>
    bool IsValid(DateOnly date);

    /// <summary>
    /// Returns true when the time of day is allowed.
    /// </summary>
    bool IsValid(TimeOnly time);
}
