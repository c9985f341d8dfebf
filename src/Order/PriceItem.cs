namespace ALBELOR.ContextComponents.Shop.BC.Order;

using ALBELOR.ContextComponents.Shop.BC.Invoice;
using ALBELOR.Sys;

/// <summary>
/// Price item transfer object.
/// </summary>
/// <param name="Title">The short description of the price item.</param>
/// <param name="PriceInfo">Price information of the item.</param>
public record PriceItem(LocalizableString? Title, PriceInfo PriceInfo);
