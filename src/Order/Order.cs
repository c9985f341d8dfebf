/*
 * Order aggregate that checks each command against its current state and yields the events that
 * record the result. The command handlers only read state, and the overridden Apply changes it,
 * one event at a time. The handlers are iterators, so their checks, and the code generation that
 * SubmitOrder and AddOrderItem perform, run only when the returned sequence is enumerated. Any
 * exception is therefore raised during enumeration, not when the handler is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALBELOR.ContextComponents.Shop.BC.Order.Command;
using ALBELOR.ContextComponents.Shop.BC.Order.Event;
using ALBELOR.ES;
using ALBELOR.MQ;

namespace ALBELOR.ContextComponents.Shop.BC.Order;
public class Order : AggregateRoot<Order>
{
    /// <summary>
    /// Holds the IDs of items currently in the order. Items are added on submit or add and removed
    /// on item cancellation. AddOrderItem uses the set to reject a repeated ID, and the change and
    /// cancellation requests use it to reject an unknown one.
    /// </summary>
    private readonly HashSet<AggregateID<OrderItem>> OrderItemIDs = new();
    /// <summary>
    /// Holds the IDs of items that were AccountDepositOrderItem when added. The change and cancel
    /// handlers use it to refuse changing or removing these items.
    /// </summary>
    private readonly List<AggregateID<OrderItem>> AccountDeposits = new List<AggregateID<OrderItem>>();

    /// <summary>
    /// Only OrderSubmitted sets this flag. SubmitOrder requires it to be false, and most other
    /// handlers require it to be true.
    /// </summary>
    private bool IsExisting;
    private bool IsCancelled;

    /// <summary>
    /// Every item is validated before any code is generated, so one invalid item stops the command
    /// before any item is changed.
    /// </summary>
    private IEnumerable<IInfrastructureEvent> On(SubmitOrder cmd)
    {
        ValidationHelper.AssertNotDefaultDoesntExistAndNotClosed(cmd.ID, IsExisting);

        foreach (var item in cmd.OrderItems)
            item.AssertValidInfo(cmd.ID);

        // The codes are written into the command's own items, so the OrderSubmitted event below
        // carries the generated codes.
        SetCodes(cmd.OrderItems, cmd.CodeProvider, cmd.CodeLength);

        yield return new OrderSubmitted(cmd.ID, cmd.Order, cmd.OrderItems);
    }

    private IEnumerable<IInfrastructureEvent> On(ConfirmReservation cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting);

        yield return new ReservationConfirmed(cmd.ID);
    }

    private IEnumerable<IInfrastructureEvent> On(ChangeOrderInfo cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsCancelled);

        yield return new OrderInfoChanged(cmd.ID, cmd.Order);
    }

    private IEnumerable<IInfrastructureEvent> On(AddOrderItem cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsCancelled);

        cmd.OrderItem.AssertValidInfo(cmd.ID);

        // Compares the new item's ID with the live ID set and throws on a repeat. Without this
        // check, Apply's HashSet would silently absorb the duplicate.
        if (OrderItemIDs.Contains(cmd.OrderItem.OrderItemID))
            throw new BCException<Order>("order item ID already exists in order", cmd.ID);

        SetCode(cmd.OrderItem, cmd.CodeProvider, cmd.CodeLength);

        yield return new OrderItemAdded(cmd.ID, cmd.OrderItem);
    }
    private static void SetCodes(OrderItem[] orderItems, VoucherCodeProvider codeProvider, int codeLength)
    {
        foreach (var orderItem in orderItems)
            SetCode(orderItem, codeProvider, codeLength);
    }
    private static void SetCode(OrderItem orderItem, VoucherCodeProvider codeProvider, int codeLength)
    {
        // Switch arms are tested in order, so an item implementing both interfaces uses its
        // voucher code. Items of any other type get null and are left untouched.
        var codeInfo = orderItem switch
        {
            IVoucherOrderItem i => i.VoucherInfo.Code,
            ICodeOrderItem i => i.Code,
            _ => (CodeInfo?)null,
        };
        // Only a blank code is generated. An item with Code "" or "  " receives a code of
        // codeLength characters from the provider, while an existing code such as "ABC" is kept.
        if (codeInfo != null && string.IsNullOrWhiteSpace(codeInfo.Code))
            codeInfo.SetCode(codeProvider.GenerateCode(orderItem.OrderItemID, codeLength));
    }

    private IEnumerable<IInfrastructureEvent> On(RequestOrderItemChange cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsCancelled);
        ValidationHelper.AssertNotDefault(cmd.OrderItem.OrderItemID, cmd.ID);

        if (!OrderItemIDs.Contains(cmd.OrderItem.OrderItemID))
            throw new BCException<Order>("cannot change item, order does not contain matching item with ID", cmd.ID);

        cmd.OrderItem.AssertValidInfo(cmd.ID);

        yield return new OrderItemChangeRequested(cmd.ID, cmd.OrderItem);
    }

    private IEnumerable<IInfrastructureEvent> On(ChangeOrderItem cmd)
    {
        // Unlike RequestOrderItemChange, this handler checks only the deposit list and not
        // existence, cancellation or membership.
        if (AccountDeposits.Contains(cmd.OrderItem.OrderItemID))
            throw new BCException<Order>("Account deposit cannot be changed", cmd.ID);

        yield return new OrderItemChanged(cmd.ID, cmd.OrderItem);
    }

    private IEnumerable<IInfrastructureEvent> On(RequestOrderItemCancellation cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsCancelled);
        ValidationHelper.AssertNotDefault(cmd.OrderItemID, cmd.ID);

        if (!OrderItemIDs.Contains(cmd.OrderItemID))
            throw new BCException<Order>("cannot remove item, order does not contain matching item with ID", cmd.ID);
        // An item passes the membership test above but is still refused if it was recorded as an
        // account deposit.
        if (AccountDeposits.Contains(cmd.OrderItemID))
            throw new BCException<Order>("Account deposit cannot be removed", cmd.ID);

        yield return new OrderItemCancellationRequested(cmd.ID, cmd.OrderItemID);
    }

    private IEnumerable<IInfrastructureEvent> On(CancelOrderItem cmd)
    {
        if (AccountDeposits.Contains(cmd.OrderItemID))
            throw new BCException<Order>("Account deposit cannot be removed", cmd.ID);

        yield return new OrderItemCancelled(cmd.ID, cmd.OrderItemID);
    }

    private IEnumerable<IInfrastructureEvent> On(RequestInvoice cmd)
    {
        yield return new InvoiceRequested(cmd.ID);
    }


    private IEnumerable<IInfrastructureEvent> On(RequestOrderCancellation cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsCancelled);

        yield return new OrderCancellationRequested(cmd.ID, cmd.Reason);
    }
    private IEnumerable<IInfrastructureEvent> On(CancelOrder cmd)
    {
        yield return new OrderCanceled(cmd.ID, cmd.OrderItemIDs, cmd.Reason);
    }
    private IEnumerable<IInfrastructureEvent> On(RequestCanceledOrderRestoration cmd)
    {
        yield return new CanceledOrderRestorationRequested(cmd.ID);
    }
    private IEnumerable<IInfrastructureEvent> On(RestoreCanceledOrder cmd)
    {
        // Passes the inverted flag where other handlers pass IsCancelled, so the closed check here
        // applies to an order that is not cancelled.
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, !IsCancelled);

        yield return new CanceledOrderRestored(cmd.ID);
    }

    private IEnumerable<IInfrastructureEvent> On(SubmitOrderComment cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsCancelled);

        yield return new OrderCommentSubmitted(cmd.ID, cmd.Comment);
    }

    private IEnumerable<IInfrastructureEvent> On(PrintOrderItem cmd)
    {
        yield return new OrderItemPrinted(cmd.ID, cmd.OrderItemID);
    }

    private IEnumerable<IInfrastructureEvent> On(RequestDepositUsage cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsCancelled);
        ValidationHelper.AssertPositive(cmd.Deposit.Amount, cmd.ID);

        yield return new DepositUsageRequested(cmd.ID, cmd.Deposit);
    }
    private IEnumerable<IInfrastructureEvent> On(UseDepositAmount cmd)
    {
        yield return new DepositAmountUsed(cmd.ID, cmd.Deposit);
    }
    private IEnumerable<IInfrastructureEvent> On(CancelDepositUsage cmd)
    {
        yield return new DepositUsageCancelled(cmd.ID, cmd.DepositUsageID);
    }

    /// <summary>
    /// Folds one event into the aggregate's state. Only OrderSubmitted, OrderItemAdded,
    /// OrderItemCancelled, OrderCanceled and CanceledOrderRestored change any field.
    /// </summary>
    public override void Apply(IEvent @event)
    {
        switch (@event)
        {
            case OrderSubmitted i:
                IsExisting = true;
                // HashSet.Add ignores an ID that is already present, so a repeated ID inside one
                // submission leaves a single entry.
                foreach (var item in i.OrderItems)
                {
                    OrderItemIDs.Add(item.OrderItemID);
                    ProcessOrderItemType(item);
                }

                break;
            case OrderItemAdded i:
                OrderItemIDs.Add(i.OrderItem.OrderItemID);
                ProcessOrderItemType(i.OrderItem);
                break;
            case OrderItemCancelled i:
                // After removal, later change or cancellation requests for this ID fail the
                // membership check. The deposit list is not touched here.
                OrderItemIDs.Remove(i.OrderItemID);
                break;
            case OrderCanceled:
                IsCancelled = true;
                break;
            case CanceledOrderRestored:
                IsCancelled = false;
                break;
            // These event types are accepted without changing state. Any type not named in this
            // switch reaches default and throws NotSupportedException.
            case OrderInfoChanged:
            case CanceledOrderRestorationRequested:
            case OrderItemChanged:
            case OrderCommentSubmitted:
            case OrderItemPrinted:
            case DepositAmountUsed:
            case DepositUsageCancelled:
                break;
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Records deposit items so the change and cancel handlers can refuse them. Other item types
    /// add nothing.
    /// </summary>
    private void ProcessOrderItemType(OrderItem orderItem)
    {
        if (orderItem is AccountDepositOrderItem)
        {
            AccountDeposits.Add(orderItem.OrderItemID);
        }
    }
}
