/*
 * Computes a payment fee for an amount, but only inside optional bounds. A zero StartsAt or EndsAt
 * leaves that side open.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Payment;

// Usage:
// -> amount = Flat + Percent * amount
public record PaymentFee(IPaymentType PaymentType, decimal Flat, decimal Percent, decimal StartsAt, decimal EndsAt) : IInfo
{
    public void AssertValidInfo<T>(AggregateID<T> id)
    {
        ValidationHelper.AssertPositive(StartsAt, id);
        ValidationHelper.AssertPositive(EndsAt, id);
    }

    public decimal GetFeeAmount(decimal amount)
    {
        //Validate bound
        if (EndsAt > 0 && EndsAt < amount) return 0;
        if (StartsAt > 0 && StartsAt > amount) return 0;

        // With Flat 1, Percent 0.02 and amount 100, the fee is 1 + 2 = 3. Amounts equal to a bound
        // are charged.
        return PriceInfo.MoneyRounding(Flat + (Percent * amount));
    }
}
