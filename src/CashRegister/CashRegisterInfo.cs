/*
 * Checks a register's name and card reader IDs for the given aggregate and throws on the first
 * failure.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.CashRegister;

/// <summary>
/// Transfer object for cash register information virtualizing a PoS terminal.
/// </summary>
public record CashRegisterInfo(string Name, Guid[] CardReaderIDs) : IInfo
{
    #region IInfo members
    public void AssertValidInfo<T>(AggregateID<T> id)
    {
        ValidationHelper.AssertNotNullOrEmpty(Name, id, "cash register name");

        ValidationHelper.AssertNotNull(CardReaderIDs, id, "terminal IDs");
        // An empty array passes, but a single default Guid rejects the whole info.
        foreach (var readerID in CardReaderIDs)
            if (readerID == default)
                throw new BCException<T>("select terminal", id);
    }
    #endregion
}
