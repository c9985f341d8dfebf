/*
 * Event-sourced payment aggregate. Each On handler turns a command into zero or one event, and
 * Apply folds events into State. The SetPaymentState handler reads State to decide whether a
 * transition is allowed. Events must be applied in order, since each one overwrites State.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALBELOR.ContextComponents.Shop.BC.Payment.Command;
using ALBELOR.ContextComponents.Shop.BC.Payment.Event;
using ALBELOR.ES;
using ALBELOR.MQ;

namespace ALBELOR.ContextComponents.Shop.BC.Payment;

public class Payment
    : AggregateRoot<Payment>
{
    private PaymentState State;

    private IEnumerable<IInfrastructureEvent> On(RequestPayment cmd)
    {
        yield return new PaymentRequested(cmd.ID, cmd.Payment);
    }
    private IEnumerable<IInfrastructureEvent> On(RegisterPayment cmd)
    {
        yield return new PaymentRegistered(cmd.ID, cmd.Payment);
    }
    private IEnumerable<IInfrastructureEvent> On(SetPaymentReferenceNumber cmd)
    {
        yield return new PaymentReferenceNumberSet(cmd.ID, cmd.ReferenceNumber);
    }
    private IEnumerable<IInfrastructureEvent> On(SetPaymentRemark cmd)
    {
        yield return new PaymentRemarkSet(cmd.ID, cmd.Remark);
    }
    private IEnumerable<IInfrastructureEvent> On(SetPaymentState cmd)
    {
        // Each target lists the states it may come from. Requested lists none, so that transition
        // never emits. For example, Pending to Authorized passes, but Authorized to Authorized
        // does not.
        bool isValid = cmd.State switch
        {
            PaymentState.Requested => ValidState(),
            PaymentState.Succeeded => ValidState(PaymentState.Requested, PaymentState.Pending, PaymentState.Authorized),
            PaymentState.Failed => ValidState(PaymentState.Requested, PaymentState.Pending, PaymentState.Authorized),
            PaymentState.Pending => ValidState(PaymentState.Requested, PaymentState.Authorized),
            PaymentState.Authorized => ValidState(PaymentState.Requested, PaymentState.Pending),
            _ => throw new NotImplementedException()
        };
        // A disallowed transition returns an empty sequence rather than throwing.
        if (isValid)
        {
            yield return new PaymentStateSet(cmd.ID, cmd.State, cmd.CreditCardInfo);
        }
    }
    /// <summary>
    /// Empty validStates makes Any false.
    /// </summary>
    private bool ValidState(params PaymentState[] validStates) => validStates.Any(s => s == State);

    public override void Apply(IEvent @event)
    {
        switch (@event)
        {
            case PaymentRequested:
                State = PaymentState.Requested;
                break;
            // Registering jumps straight to Succeeded, which no state target accepts as a source.
            case PaymentRegistered:
                State = PaymentState.Succeeded;
                break;
            // These events leave State unchanged.
            case PaymentReferenceNumberSet:
                break;
            case PaymentStateSet evtState:
                State = evtState.State;
                   break;
            case PaymentRemarkSet:
                break;
            // Every emitted event type needs a case here.
            default: throw new NotImplementedException();
        }
    }
}
