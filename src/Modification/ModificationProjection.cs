/*
 * Builds an in-memory read model of modifications from their events and indexes each entry both by
 * ID and by group name. An open event adds an entry to both indexes and a close event removes it
 * from both. Enable and disable events only flip a flag, while a change event rebuilds the entry.
 * Callers read entries by ID or by group, or filtered to the enabled ones.
 */
using System.Collections;
using ALBELOR.ContextComponents.Shop.BC.Modification.Event;
using ALBELOR.ContextComponents.Shop.BC.Order;
using ALBELOR.ES;

// ReSharper disable once CheckNamespace
namespace ALBELOR.ContextComponents.Shop.BC.Modification
{
    public class ModificationProjection : Projection<ModificationProjection>, IEnumerable<ModificationProjection.ModificationEntry>
    {
        /// <summary>
        /// LINQ defers this query, so it reflects the flag values at the time of enumeration, not
        /// at the time of the call.
        /// </summary>
        public IEnumerable<ModificationEntry> EnabledModifications
            => Modifications.Values.Where(modification => !modification.IsDisabled);
        
        public IEnumerable<ModificationEntry> GetModifications() => Modifications.Values;

        public IEnumerable<string> GetGroups() => Groups.Keys;

        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public ModificationEntry this[AggregateID<Modification> id] =>
            Modifications.GetValueOrDefault(id);

        public IEnumerable<ModificationEntry> this[string group]
        {
            get
            {
                // An unknown group yields an empty sequence rather than null.
                var entries = Groups.GetValueOrDefault(group);
                return entries ?? Enumerable.Empty<ModificationEntry>();
            }
        }

        IEnumerator<ModificationEntry> IEnumerable<ModificationEntry>.GetEnumerator() =>
            Modifications.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() =>
            Modifications.Values.GetEnumerator();

        public int Count => Modifications.Count;
        
        #region projection model

        /// <summary>
        /// Both dictionaries hold the same entry objects, so a flag change made through one is
        /// visible through the other.
        /// </summary>
        readonly Dictionary<AggregateID<Modification>, ModificationEntry> Modifications = new();
        readonly Dictionary<string, List<ModificationEntry>> Groups = new();

        public class ModificationEntry
        {
            public AggregateID<Modification> ModificationID { get; }
            public BaseModificationInfo Info { get; internal set; }
            public bool IsDisabled { get; internal set; }
        
            public ModificationEntry(AggregateID<Modification> id, BaseModificationInfo info)
            {
                ModificationID = id;
                Info = info;
            }

            public AlterationItem GetAlterationItem() =>
                new(ModificationID, Info.Title, Info.Alteration);
        }

        #endregion

        #region event handlers

        void On(ModificationOpened @event)
            => AddModification(@event.ID, @event.Info);

        void On(ModificationClosed @event)
            => RemoveModification(@event.ID);

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException if the ID was never opened or has
        /// already been closed.
        /// </summary>
        void On(ModificationEnabled @event)
            => Modifications[@event.ID].IsDisabled = false;

        void On(ModificationDisabled @event)
            => Modifications[@event.ID].IsDisabled = true;

        /// <summary>
        /// Removing first drops the entry from its old group, so a changed group leaves no stale
        /// entry behind. The new entry keeps the disabled flag.
        /// </summary>
        void On(ModificationChanged @event)
        {
            var isDisabled = Modifications[@event.ID].IsDisabled;
            RemoveModification(@event.ID);
            AddModification(@event.ID, @event.Info);
            Modifications[@event.ID].IsDisabled = isDisabled;
        }

        #endregion

        #region helper

        void AddModification(AggregateID<Modification> modificationID, BaseModificationInfo info)
        {
            var entry = new ModificationEntry(modificationID, info);
            // Add throws on a duplicate ID, so a second open event for the same modification fails
            // here before any group list is touched.
            Modifications.Add(modificationID, entry);
            // Group lists are created on first use, and emptied lists are never removed, so
            // GetGroups can return names that have no entries.
            if (!Groups.TryGetValue(info.Group, out var list))
                Groups.Add(info.Group, list = new List<ModificationEntry>());
            list.Add(entry);
        }

        void RemoveModification(AggregateID<Modification> modificationID)
        {
            // Reads the group from the entry currently stored, which during a change event is
            // still the old group.
            var group = Modifications[modificationID].Info.Group;
            if (Groups.TryGetValue(group, out var list))
            {
                // Iterates over a copy because removing from the list while enumerating it would
                // throw.
                foreach (var modificationEntry in list.ToArray())
                    if (modificationEntry.ModificationID == modificationID)
                        list.Remove(modificationEntry);
            }
            Modifications.Remove(modificationID);
        }
        
        #endregion
    }
}
