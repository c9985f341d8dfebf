/*
 * Read model built by replaying special event events: it keeps one entry per event ID and a
 * registry of event managers keyed by email address. Opened and Edited both go through AddOrEdit,
 * while Enabled and Disabled only flip the flag on an entry that already exists. The indexers and
 * enumerations expose the current state.
 */
using ALBELOR.ContextComponents.UserManagement.BC.IdentityAndAccess;
using ALBELOR.ES;
using ALBELOR.Sys;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ContextComponents.Shop.BC.SpecialEvent.Event;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent;

public class SpecialEventProjection : Projection<SpecialEventProjection>, IEnumerable<SpecialEventEntry>
{
	private readonly Dictionary<string, IEventManager> EventManagers = new();
	private readonly Dictionary<AggregateID<SpecialEvent>, SpecialEventEntry> SpecialEvents = new();

	/// <summary>
	/// A null or empty email returns null before the lookup, since a null dictionary key would
	/// throw.
	/// </summary>
	public IEventManager? this[string email] => string.IsNullOrEmpty(email) ? null : EventManagers.GetValueOrDefault(email);

	public IEnumerable<IEventManager> GetEventManagers() => EventManagers.Values;

	public SpecialEventEntry? this[AggregateID<SpecialEvent> id] =>
		SpecialEvents.GetValueOrDefault(id);
	
	public IEnumerable<SpecialEventEntry> GetAllEventEntries() => SpecialEvents.Values;

	IEnumerator<SpecialEventEntry> IEnumerable<SpecialEventEntry>.GetEnumerator() => SpecialEvents.Values.GetEnumerator();

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => SpecialEvents.Values.GetEnumerator();
	
	public int Count => SpecialEvents.Count;

	private void AddOrEdit(AggregateID<SpecialEvent> id, SpecialEventInfo info)
	{
		// Open and edit both replace the whole entry; an edit keeps the disabled flag held on the
		// entry.
		SpecialEvents[id] = new SpecialEventEntry(id, info) { IsDisabled = SpecialEvents.GetValueOrDefault(id)?.IsDisabled ?? false };

		// Where runs lazily, so a repeated email within one list is skipped instead of making Add
		// throw. The first manager seen for an address is kept; later changes to that manager's
		// details are not applied, and managers are never removed.
		foreach (var manager in
				info.EventManagers.Where(manager => !EventManagers.ContainsKey(manager.EmailAddress)))
			EventManagers.Add(manager.EmailAddress, manager);
	}

	private void On(SpecialEventOpened @event) => AddOrEdit(@event.ID, @event.Info);
	private void On(SpecialEventEdited @event) => AddOrEdit(@event.ID, @event.Info);

	private void On(SpecialEventEnabled @event)
	{
		// An unknown ID is ignored; the stored entry is changed in place.
		if(SpecialEvents.TryGetValue(@event.ID, out var entry))
			entry.IsDisabled = false;
	}	
	
	private void On(SpecialEventDisabled @event)
	{
		if(SpecialEvents.TryGetValue(@event.ID, out var entry))
			entry.IsDisabled = true;
	}
}
