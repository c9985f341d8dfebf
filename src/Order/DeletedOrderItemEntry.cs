/*
 * Record pairing an order item entry with the date it was removed.
 */
using System;

namespace ALBELOR.ContextComponents.Shop.BC.Order;
public record class DeletedOrderItemEntry (
    OrderItemEntry OrderItemEntry,
    DateOnly DateOfRemoval);
