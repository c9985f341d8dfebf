/*
 * Checks cash registers through CashRegisterProjection.Instance. xUnit builds a new class instance
 * per test, so each test gets a fresh store with "Till 1" already registered by the constructor.
 * The tests cover change, selection and removal; an empty card reader id; reuse of a removed
 * register; and a selection without a machine id.
 */
using ALBELOR.ContextComponents.Shop.BC.CashRegister;
using ALBELOR.ContextComponents.Shop.BC.CashRegister.Command;
using ALBELOR.ES;
using Xunit;

namespace Shop.BC.Tests;

public class CashRegisterTests
{
    readonly EventStore Store = Shop.Start();
    readonly AggregateID<CashRegister> Till = AggregateID<CashRegister>.Create();

    public CashRegisterTests() => Store.Send(new RegisterCashRegister(Till, new CashRegisterInfo("Till 1", new[] { Guid.NewGuid() })));

    static CashRegisterProjection Registers => CashRegisterProjection.Instance;

    [Fact]
    public void RegisterChangeSelectAndRemoveAreProjected()
    {
        var reader = Guid.NewGuid();
        Store.Send(new ChangeCashRegister(Till, new CashRegisterInfo("Bar till", new[] { reader })));
        Store.Send(new SelectCashRegister(Till, "pc-7"));

        Assert.Equal(("Bar till", reader), (Registers[Till].Info.Name, Registers[Till].Info.CardReaderIDs.Single()));
        // Selecting ties machine id "pc-7" to the register, so the string lookup returns its id.
        Assert.Equal(Till, Registers["pc-7"]);
        Store.Send(new RemoveCashRegister(Till));
        Assert.Null(Registers[Till]);
        Assert.Equal(0, Registers.Count);
    }

    [Fact]
    public void EmptyCardReaderIdIsRefused()
    {
        var ex = Assert.Throws<BCException<CashRegister>>(() =>
            Store.Send(new ChangeCashRegister(Till, new CashRegisterInfo("Till 1", new[] { Guid.NewGuid(), Guid.Empty }))));
        // The exception carries the register's id.
        Assert.Equal(Till, ex.ID);
    }

    [Fact]
    public void RemovedRegisterCanNeitherBeSelectedNorRegisteredAgain()
    {
        Store.Send(new RemoveCashRegister(Till));

        Assert.Throws<BCException<CashRegister>>(() => Store.Send(new SelectCashRegister(Till, "pc-7")));
        Assert.Throws<BCException<CashRegister>>(() => Store.Send(new RegisterCashRegister(Till, new CashRegisterInfo("Till 1", new Guid[0]))));
    }

    [Fact]
    public void SelectionWithoutMachineIdStoresNothing()
    {
        // A null machine id throws nothing but stores no event, so only the registration remains
        // and the null lookup gives the default id.
        Store.Send(new SelectCashRegister(Till, null));

        Assert.Single(Store.Events);
        Assert.Equal(default, Registers[(string)null]);
    }
}
