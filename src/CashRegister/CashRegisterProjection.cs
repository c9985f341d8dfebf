using System.Collections;
using ALBELOR.ContextComponents.Shop.BC.CashRegister.Event;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.CashRegister;

/// <summary>
/// Projection of the registered cash registers and the machines they were selected on.
/// </summary>
public class CashRegisterProjection :
    Projection<CashRegisterProjection>,
    IEnumerable<CashRegisterProjection.CashRegisterEntry>
{
    // MEMBERS
    #region Member data
    private readonly Dictionary<AggregateID<CashRegister>, CashRegisterEntry> Dict = new();
    /// <summary>
    /// Maps a machine ID to the register it last selected; a later selection on the same machine
    /// overwrites the earlier one.
    /// </summary>
    private readonly Dictionary<string, AggregateID<CashRegister>> MachineRegisters = new();
    #endregion


    #region Behavior
    /// <summary>
    /// Gets the cash register entry of the given aggregate ID key;
    /// default if not found.
    /// </summary>
    public CashRegisterEntry? this[AggregateID<CashRegister> id]
    {
        get => Dict.GetValueOrDefault(id);
    }
    #endregion


    #region IEnumerable
    /// <summary>
    /// Enumerates all cash register entries.
    /// </summary>
    IEnumerator<CashRegisterEntry> IEnumerable<CashRegisterEntry>.GetEnumerator()
    {
        return Dict.Values.GetEnumerator();
    }


    /// <summary>
    /// Enumerates all cash register entries.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return Dict.Values.GetEnumerator();
    }


    /// <summary>
    /// Gets the number of cash registers;
    /// </summary>
    public int Count
    {
        get => Dict.Count;
    }
    #endregion


    #region Searching
    /// <summary>
    /// Gets the ID of the cash register last selected on the given machine;
    /// default if none was selected or the machine ID is null.
    /// </summary>
    public AggregateID<CashRegister> this[string machineID]
    {
        get => machineID is null ?
            default : MachineRegisters.GetValueOrDefault(machineID);
    }
    #endregion

    #region CashRegisterState Projector
    private void On(CashRegisterRegistered @event)
    {
        // Add throws on a duplicate ID; the aggregate only emits one registration per ID.
        Dict.Add(@event.ID, new CashRegisterEntry(@event.ID, @event.Register));
    }


    private void On(CashRegisterChanged @event)
    {
        // Indexer throws if the register is unknown; relies on Changed never following Removed for
        // the same ID.
        Dict[@event.ID].Info = @event.Register;
    }


    private void On(CashRegisterRemoved @event)
    {
        // MachineRegisters is not cleaned up here, so a machine can still map to a removed
        // register's ID.
        Dict.Remove(@event.ID);
    }


    private void On(CashRegisterSelected @event)
    {
        // Null-forgiving is backed by the aggregate never emitting a selection with a null machine
        // ID.
        MachineRegisters[@event.Info.MachineID!] = @event.ID;
    }
    #endregion


    #region DTO
    public class CashRegisterEntry
    {
        public AggregateID<CashRegister> CashRegisterID { get; }
        public CashRegisterInfo Info { get; internal set; }

        public CashRegisterEntry(AggregateID<CashRegister> id, CashRegisterInfo info)
        {
            CashRegisterID = id;
            Info = info;
        }
    }
    #endregion
}
