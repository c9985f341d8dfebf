/*
 * Approves a deposit-usage request only while the deposit already used plus the requested amount
 * stays within the total of succeeded payments under the same ID, then emits UseDepositAmount.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.Shop.BC.Order.Command;
using ALBELOR.ContextComponents.Shop.BC.Order.Event;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using static ALBELOR.ContextComponents.Shop.BC.Payment.PaymentProjection;

namespace ALBELOR.ContextComponents.Shop.BC.Order;

internal class DepositUsagePM : ProjectionBasedProcessManager
{
	private readonly OrderProjection Orders;
	private readonly PaymentProjection Payments;

	public DepositUsagePM(OrderProjection orders, PaymentProjection payments)
	{
		Orders = orders;
		Payments = payments;
	}

	public IEnumerable<IAggregateCommand> On(DepositUsageRequested @event)
	{
		var order = Orders[@event.ID];

		if (order == null)
		{
			yield break;
		}

		// Payments in any state other than Succeeded add nothing to the received total.
		var receivedAmount = Payments[@event.ID].Where(p => p.State == PaymentState.Succeeded).Sum(p => p.PaymentInfo.Amount);

		// With 3000 used, 2000 requested and 4000 received, 5000 exceeds 4000 and nothing is
		// emitted; reaching exactly the received total is allowed.
		if (order.DepositAmountUsed + @event.Deposit.Amount > receivedAmount)
		{
			yield break;
		}

		yield return new UseDepositAmount(@event.ID, @event.Deposit);
	}
}
