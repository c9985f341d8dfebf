using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.Payment.Command
{
    /// <summary>
    /// ユーザーによる支払要求。
    /// </summary>
    public record RequestPayment
    (
        AggregateID<Payment> ID,
        EnginePaymentInfo Payment
    )
    : AggregateCommand<Payment>
    (
        ID,
        null
    );
}
