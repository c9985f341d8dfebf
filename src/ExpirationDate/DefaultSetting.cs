/*
 * Two flags marking an expiration date as the ticket or voucher default.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ExpirationDate;

public record DefaultSetting(bool IsTicketDefault, bool IsVoucherDefault) : ITransferObject;
