/*
 * Records which discount reduced an order item, with its title, the reduction used and the price
 * before it.
 */
using ALBELOR.ContextComponents.Shop.BC.Discount;
using ALBELOR.ES;
using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Order;

public record ReductionInfo(AggregateID<Discount.Discount> DiscountID, LocalizableString Title, Reduction Reduction, PriceInfo OriginalAmount) : ITransferObject;
