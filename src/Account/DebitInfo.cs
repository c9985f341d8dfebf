/*
 * A balance increase that Account accepts only with a positive Amount and a Type other than None.
 */
namespace ALBELOR.ContextComponents.Shop.BC.Account
{
    public record DebitInfo(DebitType Type, decimal Amount, string Comment)
        : IBalanceChange;

}
