/*
 * Read model that keeps the latest TaxRateInfo for each tax rate id. Registered and changed events
 * build it, and it exposes an id lookup, enumeration of the entries and a count.
 */
using System.Collections;
using System.Collections.Generic;
using ALBELOR.ES;
using ALBELOR.ContextComponents.Shop.BC.TaxRate.Event;

namespace ALBELOR.ContextComponents.Shop.BC.TaxRate;

public class TaxRateProjection : Projection<TaxRateProjection>, IEnumerable<TaxRateProjection.TaxRateEntry>
{
    private readonly Dictionary<AggregateID<Shop.BC.TaxRate.TaxRate>, TaxRateEntry> Dict = new();
    public TaxRateEntry this[AggregateID<Shop.BC.TaxRate.TaxRate> id]
    {
        // Returns null for an unknown id instead of throwing, because TaxRateEntry is a class.
        get => Dict.GetValueOrDefault(id);
    }
    
    /// <summary>
    /// Both enumerators walk the dictionary's values, so the order is the dictionary's, not one set
    /// by this class.
    /// </summary>
    IEnumerator<TaxRateEntry> IEnumerable<TaxRateEntry>.GetEnumerator() => Dict.Values.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => Dict.Values.GetEnumerator();
    
    public int Count => Dict.Count;
    
    public class TaxRateEntry
    {
        public AggregateID<Shop.BC.TaxRate.TaxRate> TaxRateID { get; }
        public TaxRateInfo TaxRateInfo { get; }
        
        public TaxRateEntry(AggregateID<Shop.BC.TaxRate.TaxRate> id, TaxRateInfo taxRateInfo)
        {
            TaxRateID = id;
            TaxRateInfo = taxRateInfo;
        }
    }

    private void On(TaxRateRegistered @event)
    {
        // Dictionary.Add throws ArgumentException when the id is already registered.
        Dict.Add(
            @event.ID,
            new TaxRateEntry(@event.ID, @event.TaxRateInfo));
    }

    private void On(TaxRateChanged @event)
    {
        // Indexer assignment inserts an entry when no registration was seen, so a change event
        // alone still creates one.
        Dict[@event.ID] = new TaxRateEntry(@event.ID, @event.TaxRateInfo);
    }
}
