/*
 * Read model built from ExpirationDateSet events that keeps one entry per expiration date ID. It
 * also tracks which entries are the current ticket and voucher defaults. Entries can be enumerated
 * or looked up by ID.
 */
using ALBELOR.ES;
using ALBELOR.ContextComponents.Shop.BC.ExpirationDate.Event;
using System.Collections;

namespace ALBELOR.ContextComponents.Shop.BC.ExpirationDate;

public class ExpirationDateProjection : Projection<ExpirationDateProjection>, IEnumerable<ExpirationDateProjection.ExpirationDateEntry>
{
	#region Projection
	public class ExpirationDateEntry
	{
		public AggregateID<ExpirationDate> ExpirationDateID { get; }
		public ExpirationDateInfo Info { get; internal set; }
		public bool IsDefault { get; internal set; }

		public ExpirationDateEntry(AggregateID<ExpirationDate> id,
			ExpirationDateInfo info)
		{
			ExpirationDateID = id;
			Info = info;
		}
	}

	private readonly Dictionary<AggregateID<ExpirationDate>, ExpirationDateEntry> Dict = new();
	/// <summary>
	/// Holds the same entry object as Dict, so later info updates show through here; a false flag
	/// leaves the current default unchanged.
	/// </summary>
	public ExpirationDateEntry? TicketDefault { get; internal set; }
	public ExpirationDateEntry? VoucherDefault { get; internal set; }

	/// <summary>
	/// Returns null for an unknown ID instead of throwing.
	/// </summary>
	public ExpirationDateEntry? this[AggregateID<ExpirationDate> id] => Dict.GetValueOrDefault(id);

	IEnumerator<ExpirationDateEntry> IEnumerable<ExpirationDateEntry>.GetEnumerator() => Dict.Values.GetEnumerator();
	IEnumerator IEnumerable.GetEnumerator() => Dict.Values.GetEnumerator();

	public int Count => Dict.Count;

	private void On(ExpirationDateSet @event)
	{
		// Existing entries are updated in place, so references held by TicketDefault and
		// VoucherDefault stay current.
		if (!Dict.TryGetValue(@event.ID, out var entry))
			Dict.Add(@event.ID, 
				entry = new ExpirationDateEntry(@event.ID, @event.Info));
		else
			entry.Info = @event.Info;

		// The type pattern also skips a null DefaultSetting, leaving both defaults as they were.
		if (@event.DefaultSetting is DefaultSetting ds)
		{
			if (ds.IsTicketDefault)
				TicketDefault = entry;
			if (ds.IsVoucherDefault)
				VoucherDefault = entry;
		}
	}
	#endregion
}
