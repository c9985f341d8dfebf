/*
 * Event records for the payment aggregate, each keyed by its aggregate ID: a requested engine
 * payment, a registered payment, a reference number, and a state change with credit card details.
 */
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Payment.Event;

public record PaymentRequested(AggregateID<Payment> ID, EnginePaymentInfo Payment) : AggregateEvent<Payment>(ID);

public record PaymentRegistered(AggregateID<Payment> ID, PaymentInfo Payment) : AggregateEvent<Payment>(ID);

public record PaymentReferenceNumberSet(AggregateID<Payment> ID, string ReferenceNumber) : AggregateEvent<Payment>(ID);

public record PaymentStateSet(AggregateID<Payment> ID, PaymentState State, CreditCardInfo CreditCardInfo) : AggregateEvent<Payment>(ID);
