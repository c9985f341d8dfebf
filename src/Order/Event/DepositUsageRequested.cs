/*
 * Three deposit-usage event records on an order.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// Internal, and an InfrastructureEvent rather than an AggregateEvent like the other two.
/// </summary>
record DepositUsageRequested(AggregateID<Order> ID, DepositUsageInfo Deposit) : InfrastructureEvent<Order>( ID );

public record DepositAmountUsed(AggregateID<Order> ID, DepositUsageInfo Deposit) : AggregateEvent<Order>( ID );

/// <summary>
/// Refers to the usage only by an ID, not by DepositUsageInfo.
/// </summary>
public record DepositUsageCancelled(AggregateID<Order> ID, AggregateID<decimal> DepositUsageID) : AggregateEvent<Order>( ID );
