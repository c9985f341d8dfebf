/*
 * Turns requests to cancel an order item, change an order item, cancel a whole order or restore a
 * canceled order into at most one command each, checking against the order and payment projections
 * and yielding nothing when the check forbids it. Money-voucher items are judged by whether their
 * voucher is already used, and other items are judged by abstract hooks a subclass supplies.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.Shop.BC.Order.Command;
using ALBELOR.ContextComponents.Shop.BC.Order.Event;
using ALBELOR.ContextComponents.Shop.BC.Payment;

namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// 注文のキャンセル処理の共通部分を実装したもの。
/// </summary>
public abstract class CancelOrderBasePM : ProjectionBasedProcessManager
{
	/********************************************************************
		フィールド
	********************************************************************/
	protected	readonly	OrderProjection		Orders;
	protected	readonly	PaymentProjection	Payments;


	/********************************************************************
		コンストラクタ
	********************************************************************/
	public CancelOrderBasePM(OrderProjection orders, PaymentProjection payments)
	{
		Orders = orders;
		Payments = payments;
	}


	/********************************************************************
		内部処理
	********************************************************************/
	protected abstract bool IsOrderItemUnremovableHook(OrderItemEntry entry);
	protected abstract bool IsOrderItemUnchangeableHook(OrderItemEntry entry);
	protected abstract bool IsOrderItemNotRestorableHook(OrderItemEntry entry);

	/// <summary>
	/// A money-voucher item whose code has no voucher entry in the payment projection counts as
	/// removable, because the null result falls back to false.
	/// </summary>
	private bool IsOrderItemUnremovable(OrderItemEntry entry)
		=> entry.OrderItem is MoneyVoucherOrderItem moneyVoucher
			? Payments.GetVoucherEntry(moneyVoucher.VoucherInfo.Code.Code)?.IsUsed ?? false
			: IsOrderItemUnremovableHook(entry);

	private bool IsOrderItemUnchangeable(OrderItemEntry entry)
		=> entry.OrderItem is MoneyVoucherOrderItem moneyVoucher
			? Payments.GetVoucherEntry(moneyVoucher.VoucherInfo.Code.Code)?.IsUsed ?? false
			: IsOrderItemUnchangeableHook(entry);

	/// <summary>
	/// Restoration has no money-voucher case, so the decision rests entirely on the subclass hook.
	/// </summary>
	private bool IsOrderItemNotRestorable(OrderItemEntry entry)
		=> IsOrderItemNotRestorableHook(entry);


	/********************************************************************
		イベントハンドラ
	********************************************************************/
	/// <summary>
	/// 注文項目のキャンセルがリクエストされたとき。
	/// </summary>
	private IEnumerable<IAggregateCommand> On(OrderItemCancellationRequested @event)
	{
		if (IsOrderItemUnremovable(Orders[@event.OrderItemID]))
		{
			yield break;
		}

		yield return new CancelOrderItem(@event.ID, @event.OrderItemID);
	}

	/// <summary>
	/// 注文項目の変更が要求されたとき。
	/// </summary>
	private IEnumerable<IAggregateCommand> On(OrderItemChangeRequested @event)
	{
		if (IsOrderItemUnchangeable(Orders[@event.OrderItem.OrderItemID]))
		{
			yield break;
		}

		yield return new ChangeOrderItem(@event.ID, @event.OrderItem);
	}

	/// <summary>
	/// 注文のキャンセルがリクエストされたとき。
	/// </summary>
	private IEnumerable<IAggregateCommand> On(OrderCancellationRequested @event)
	{
		var order = Orders[@event.ID];

		if (order == null)
		{
			yield break;
		}

		// Only removable items go into the command: an order of three items where one is a used
		// voucher yields CancelOrder with the other two IDs.
		var removableItems = order.OrderItems
								  .Where(i => !IsOrderItemUnremovable(i))
								  .Select(i => i.OrderItem.OrderItemID)
								  .ToArray();

		// When every item is unremovable, no command is issued, rather than a cancel with an empty
		// list.
		if (removableItems.Length == 0)
		{
			yield break;
		}

		yield return new CancelOrder(@event.ID, removableItems, @event.Reason);
	}

	/// <summary>
	/// キャンセルされた注文の復元がリクエストされたとき。
	/// </summary>
	private IEnumerable<IAggregateCommand> On(CanceledOrderRestorationRequested @event)
	{
		var order = Orders[@event.ID];

		if (order == null)
		{
			yield break;
		}

		/*
			何か一つでも影響を与えてしまう商品があったら戻さない。
		*/
		if (order.OrderItems.Where(i => IsOrderItemNotRestorable(i)).Any())
		{
			// The check runs over all items, including any that were not removed by the earlier
			// cancellation.
			yield break;
		}

		yield return new RestoreCanceledOrder(@event.ID);
	}
}
