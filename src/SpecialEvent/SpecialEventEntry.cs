/*
 * Searchable entry that pairs a special event's id with its info and its disabled flag.
 */
using ALBELOR.ES;
using ALBELOR.MQ;
using ALBELOR.Sys;
using System.Collections.Generic;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent
{
    public class SpecialEventEntry : ISearchable
    {
        public AggregateID<SpecialEvent> SpecialEventID { get; }
        public SpecialEventInfo Info { get; }
        /// <summary>
        /// Not passed to the constructor, so it starts false; only code in the same assembly can
        /// change it.
        /// </summary>
        public bool IsDisabled { get; internal set; }

        public SpecialEventEntry(AggregateID<SpecialEvent> id, SpecialEventInfo info)
        {
            SpecialEventID = id;
            Info = info;
        }

        /// <summary>
        /// Search text comes entirely from Info; the id and disabled flag are not searched.
        /// </summary>
        public IEnumerable<string> GetPropertyStrings() => Info.GetPropertyStrings();
    }
}
