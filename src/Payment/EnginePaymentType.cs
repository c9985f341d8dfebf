/*
 * Marks a payment handled by an engine of the given handling type.
 */
namespace ALBELOR.ContextComponents.Shop.BC.Payment;

public record EnginePaymentType(EnginePaymentHandlingType Type) : IPaymentType;
