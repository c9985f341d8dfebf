/*
 * Event-sourced discount aggregate. Each private On handler checks a command against the current
 * flags through ValidationHelper and yields exactly one event. Apply folds each event back into
 * those flags. Opening needs a nonexistent discount; changing, enabling, disabling and closing
 * need an existing one that is not closed.
 */
using ALBELOR.ContextComponents.Shop.BC.Discount.Command;
using ALBELOR.ContextComponents.Shop.BC.Discount.Event;
using ALBELOR.ES;
using ALBELOR.MQ;

namespace ALBELOR.ContextComponents.Shop.BC.Discount;

public class Discount : AggregateRoot<Discount>
{
    /// <summary>
    /// These flags are set only by Apply, from past events. The handlers read IsExisting and
    /// IsClosed to accept or reject a command.
    /// </summary>
    private bool IsExisting,
        IsDisabled,
        IsClosed;

    /// <summary>
    /// The method is an iterator, so the assertion runs only when the returned sequence is
    /// enumerated, not when On is called.
    /// </summary>
    private IEnumerable<IInfrastructureEvent> On(OpenDiscount cmd)
    {
        ValidationHelper.AssertNotDefaultDoesntExistAndNotClosed(cmd.ID, IsExisting, IsClosed);

        yield return new DiscountOpened(cmd.ID, cmd.Info);
    }

    private IEnumerable<IInfrastructureEvent> On(ChangeDiscount cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);

        yield return new DiscountChanged(cmd.ID, cmd.Info);
    }

    private IEnumerable<IInfrastructureEvent> On(EnableDiscount cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);

        yield return new DiscountEnabled(cmd.ID);
    }

    private IEnumerable<IInfrastructureEvent> On(DisableDiscount cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);

        yield return new DiscountDisabled(cmd.ID);
    }

    private IEnumerable<IInfrastructureEvent> On(CloseDiscount cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting, IsClosed);

        yield return new DiscountClosed(cmd.ID);
    }

    public override void Apply(IEvent @event)
    {
        switch (@event)
        {
            case DiscountOpened:
                IsExisting = true;
                break;

            case DiscountEnabled:
                IsDisabled = false;
                break;

            case DiscountDisabled:
                IsDisabled = true;
                break;

            case DiscountClosed:
                IsClosed = true;
                break;

            // Changing the info sets no flag, but this case keeps the event from reaching the
            // default branch and throwing.
            case DiscountChanged:
                break;

            // An event type not listed here throws, so each new discount event needs its own case.
            default:
                throw new NotImplementedException();
        }
    }
}
