using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.TaxRate;

/// <summary>
/// Transfer object for a tax rate; TaxRate is a fraction, so 0.19 means 19 %.
/// </summary>
public record TaxRateInfo(decimal TaxRate) : IInfo
{
    #region IInfo members
    public void AssertValidInfo<T>(AggregateID<T> id)
    {
        // Zero is accepted (tax free); only a negative rate is rejected.
        if (TaxRate < 0)
            throw new BCException<T>("tax rate cannot be negative", id);
    }
    #endregion
}
