using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.Payment.Command
{
    /// <summary>
    /// 支払に任意の情報を記す。
    /// </summary>
    public record SetPaymentRemark
    (
        AggregateID<Payment> ID,
        string Remark
    )
    : AggregateCommand<Payment>
    (
        ID,
        null
    );
}
