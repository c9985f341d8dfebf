/*
 * Exercises accounts end to end through the EventStore from Shop.Start: commands go in with Send,
 * and results are read back through AccountProjection.Instance. Open and Book wrap registration
 * and balance changes, so most tests start from one freshly registered account with a zero
 * balance. The tests cover lookups by account id, owner and code; refusal of bad balance changes
 * with nothing stored; the date filter of GetChanges; and bookings that come from order items and
 * account payments.
 */
using ALBELOR.ContextComponents.Shop.BC.Account;
using ALBELOR.ContextComponents.Shop.BC.Account.Command;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ContextComponents.Shop.BC.Payment;
using ALBELOR.ES;
using ALBELOR.Sys;
using Xunit;

namespace Shop.BC.Tests;

public class AccountTests
{
    /// <summary>
    /// The default code contains spaces, which AccountIsFoundByCodeWithOrWithoutSpaces relies on
    /// when it looks the account up in other spellings.
    /// </summary>
    static AggregateID<Account> Open(EventStore store, string code = "012 345 678")
    {
        var id = AggregateID<Account>.Create();
        store.Send(new RegisterAccount(id, new CallerAccountOwner(Guid.NewGuid()), code));
        return id;
    }

    static void Book(EventStore store, AggregateID<Account> id, IBalanceChange change) => store.Send(new ChangeAccountBalance(id, change));

    [Fact]
    public void AccountIsRegisteredBookedAndRemoved()
    {
        var store = Shop.Start();
        var id = AggregateID<Account>.Create();
        var owner = new CallerAccountOwner(Guid.NewGuid());
        var code = AccountCodeProvider.Instance.GetCode();
        store.Send(new RegisterAccount(id, owner, code));
        Book(store, id, new DebitInfo(DebitType.Deposit, 50, null));

        var entry = AccountProjection.Instance[owner];
        Assert.Equal((id, code, 50m), (entry.AccountID, entry.Code, entry.Balance));

        // After removal, the lookups by id, owner and code all give null, so removal must drop
        // every index and not only the one by id.
        store.Send(new RemoveAccount(id));
        Assert.Null(AccountProjection.Instance[id]);
        Assert.Null(AccountProjection.Instance[owner]);
        Assert.Null(AccountProjection.Instance[code]);
    }

    [Fact]
    public void BalanceChangeOfZeroWrongSignOrNoTypeIsRefused()
    {
        var store = Shop.Start();
        var id = Open(store);
        // The -15 withdrawal accepted in the next test shows that credits carry negative amounts
        // and debits positive ones. Each entry here breaks one rule: a zero amount, the wrong sign
        // for its kind, or a None type.
        var refused = new IBalanceChange[]
        {
            new DebitInfo(DebitType.Deposit, 0, null),
            new CreditInfo(CreditType.Withdrawal, 5, null),
            new DebitInfo(DebitType.Deposit, -5, null),
            new CreditInfo(CreditType.None, -5, null),
            new DebitInfo(DebitType.None, 5, null),
        };

        foreach (var change in refused)
            Assert.Throws<BCException<Account>>(() => Book(store, id, change));
        // Only the registration's event is left, so every refused change threw before anything was
        // stored, and the balance stays 0.
        Assert.Single(store.Events);
        Assert.Equal(0, AccountProjection.Instance[id].Balance);
    }

    [Fact]
    public void BalanceAndChangesWithinBoundsAfterSeveralChanges()
    {
        var store = Shop.Start();
        var id = Open(store);
        Book(store, id, new DebitInfo(DebitType.Deposit, 40, "cash"));
        Book(store, id, new CreditInfo(CreditType.Withdrawal, -15, null));
        Book(store, id, new DebitInfo(DebitType.OrderCancellation, 5, null));

        var entry = AccountProjection.Instance[id];
        var today = Time.Today;
        // 40 - 15 + 5 = 30. GetChanges lists the newest change first, hence 5, -15, 40. Both date
        // bounds include today, so starting tomorrow or ending yesterday gives nothing.
        Assert.Equal(30, entry.Balance);
        Assert.Equal(new[] { 5m, -15m, 40m }, entry.GetChanges(today, today).Select(c => c.Change.Amount));
        Assert.Empty(entry.GetChanges(from: today.AddDays(1)));
        Assert.Empty(entry.GetChanges(to: today.AddDays(-1)));
    }

    [Fact]
    public void AccountIsFoundByCodeWithOrWithoutSpaces()
    {
        var store = Shop.Start();
        var id = Open(store, "012 345 678");

        // Codes are compared with spaces ignored, including leading and trailing ones. A code that
        // differs in one digit finds nothing.
        foreach (var code in new[] { "012 345 678", "012345678", " 012 345678 " })
            Assert.Equal(id, AccountProjection.Instance[code].AccountID);
        Assert.Null(AccountProjection.Instance["012 345 679"]);
    }

    [Fact]
    public void DepositAndWithdrawalItemsAndAccountPaymentsAreBookedOnTheAccount()
    {
        var store = Shop.Start();
        var id = Open(store);
        var order = store.Submit(
            new AccountDepositOrderItem(Given.Item(), LocalizableString.T("Top-up"), default, id, 25),
            new AccountWithdrawalOrderItem(Given.Item(), LocalizableString.T("Payout"), default, id, -5));
        store.Pay(new AccountBalancePaymentInfo(order, 12, id, 0));

        var entry = AccountProjection.Instance[id];
        // The deposit item adds 25, the withdrawal item takes 5 and the account payment takes 12:
        // 25 - 5 - 12 = 8. Listed newest first, the payment appears as an InvoicePayment credit of
        // -12.
        Assert.Equal(8, entry.Balance);
        Assert.Equal(new IBalanceChange[]
        {
            new CreditInfo(CreditType.InvoicePayment, -12, null),
            new CreditInfo(CreditType.Withdrawal, -5, null),
            new DebitInfo(DebitType.Deposit, 25, null),
        }, entry.GetChanges().Select(c => c.Change));
    }
}
