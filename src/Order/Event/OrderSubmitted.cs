/*
 * Aggregate event carrying an order's ID, its info and item array; projections build order entries
 * and collect voucher codes from it.
 */
#nullable enable
using System.Diagnostics.CodeAnalysis;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

public record OrderSubmitted(AggregateID<Order> ID, OrderInfo Order, OrderItem[] OrderItems) 
    : AggregateEvent<Order>(ID) {}
