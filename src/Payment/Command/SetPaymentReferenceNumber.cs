using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.Payment.Command
{
    /// <summary>
    /// 支払との紐づけに使う、Payment Gateway 側伝票番号の設定。
    /// </summary>
    public record SetPaymentReferenceNumber
    (
        AggregateID<Payment> ID,
        string ReferenceNumber
    )
    : AggregateCommand<Payment>
    (
        ID,
        null
    );
}
