using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.Payment.Event
{
    /// <summary>
    /// 支払の備考が設定されたとき。
    /// </summary>
    public record PaymentRemarkSet
    (
        AggregateID<Payment> ID,
        string Remark
    )
    : AggregateEvent<Payment>(ID);
}
