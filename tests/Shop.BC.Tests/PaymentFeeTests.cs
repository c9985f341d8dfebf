/*
 * Checks PaymentFee.GetFeeAmount with 1 flat plus 2 percent, charged from 10 to 100 inclusive. For
 * 50.25 that is 1 + 1.005 = 2.005, rounded to 2.01.
 */
using ALBELOR.ContextComponents.Shop.BC.Payment;
using Xunit;

namespace Shop.BC.Tests;

public class PaymentFeeTests
{
    static readonly PaymentFee Card = new(new ManualPaymentType(ManualPaymentHandlingType.ManualCreditCard), 1m, 0.02m, 10m, 100m);

    [Fact]
    public void FeeIsFlatPlusPercentRoundedToCents() => Assert.Equal(2.01m, Card.GetFeeAmount(50.25m));

    [Fact]
    public void FeeIsChargedOnlyWithinItsInclusiveBounds()
    {
        Assert.Equal((0m, 0m), (Card.GetFeeAmount(9.99m), Card.GetFeeAmount(100.01m)));
        Assert.Equal((1.20m, 3m), (Card.GetFeeAmount(10m), Card.GetFeeAmount(100m)));
        // With both bounds at 0 the fee applies to 1000: 1 + 20 = 21.
        Assert.Equal(21m, (Card with { StartsAt = 0, EndsAt = 0 }).GetFeeAmount(1000m));
    }
}
