using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.Payment.Command;

/// <summary>
/// 支払登録命令。
/// </summary>
public record RegisterPayment
(
    AggregateID<Payment> ID,
    PaymentInfo Payment
)
: AggregateCommand<Payment>
(
    ID,
    null
);
