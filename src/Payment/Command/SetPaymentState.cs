using ALBELOR.ES;
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.Payment.Command
{
	/// <summary>
	/// 支払の状態を設定する。
	/// </summary>
	/// <param name="State">設定する状態。</param>
	/// <param name="CreditCardInfo">処理に使用したクレジットカード情報。</param>

	public record SetPaymentState
	(
		AggregateID<Payment> ID,
		PaymentState State,
		CreditCardInfo CreditCardInfo
	)
	: AggregateCommand<Payment>
	(
		ID,
		null
	);
}
