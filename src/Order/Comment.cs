/*
 * Records a timestamped order comment and the channels that send it.
 */
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Order;

public record Comment(LocalDateTime DateTime, string Message, bool SendAsEmail, bool SendAsSms)
{
    /// <summary>
    /// True if either the email or the SMS flag is set.
    /// </summary>
    public bool SendToCustomer => SendAsEmail || SendAsSms;
}
