/*
 * Read model of accounts built from account events. Each account entry is indexed three ways: by
 * aggregate ID, by the owner's GUID, and by its code with whitespace removed. The event handlers
 * keep all three dictionaries in step. Each entry collects its timestamped balance changes and
 * keeps a running balance. An account must be registered before its balance changes arrive, and
 * lookups for unknown keys return null.
 */
using ALBELOR.ES;
using ALBELOR.Sys;
using ALBELOR.ContextComponents.Shop.BC.Account.Event;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ALBELOR.ContextComponents.Shop.BC.Account
{
    public class AccountProjection : Projection<AccountProjection>, IEnumerable<AccountProjection.AccountEntry>
    {
        #region public

        #region Nested Types

        public record BalanceEntry(DateTimeOffset Timestamp, IBalanceChange Change);

        public class AccountEntry
        {
            #region public

            public AggregateID<Account>
            AccountID
            {
                get;
            }

            public IAccountOwner
            Owner
            {
                get;
            }

            public string
            Code
            {
                get;
            }

            public decimal
            Balance
            {
                // Sum of all change amounts. Credits are negative, so they lower it.
                get;
                private set;
            }

            public IEnumerable<BalanceEntry>
            GetChanges(DateOnly from = default, DateOnly to = default)
            {
                // A default date means no bound on that side.
                DateTimeOffset? _from = (from != default ? from.ToOffset(TimeOnly.MinValue) : null);
                // The upper bound is moved to the start of the following day, so the whole `to`
                // day is included. An entry at exactly that instant still passes, because the test
                // below uses `>`.
                DateTimeOffset? _to = (to != default ? to.AddDays(1).ToOffset(TimeOnly.MinValue) : null);

                // Changes is kept in arrival order, so reversing it returns the newest first.
                foreach( var entry in Changes.Reverse<BalanceEntry>() )
                {
                    if( _from is not null && entry.Timestamp < _from ) // too old
                        continue;

                    if( _to is not null && entry.Timestamp > _to ) // too modern
                        continue;

                    yield return entry;
                }
            }

            #endregion

            #region private

            readonly List<BalanceEntry>
            Changes
            = new();

            #endregion

            #region public

            public
            AccountEntry(AggregateID<Account> id,
                         IAccountOwner owner,
                         string code)
            {
                AccountID = id;
                Owner = owner;
                Code = code;
            }

            #endregion

            #region internal

            internal void
            Add(BalanceEntry entry)
            {
                // The change is appended and the balance updated together, so Balance stays equal
                // to the sum of Changes.
                Changes.Add(entry);
                Balance += entry.Change.Amount;
            }

            #endregion
        }

        #endregion

        #region this [...] { indexer }

        /// <summary>
        /// Returns null if the owner has no registered account.
        /// </summary>
        public AccountEntry this[IAccountOwner owner] => PersonDict.GetValueOrDefault(owner.GetGuid());

        public AccountEntry this[AggregateID<Account> id] => Dict.GetValueOrDefault(id);

        public AccountEntry this[string code]
        {
            get
            {
                // A null code returns null here instead of failing inside CleanCode.
                if( code is null )
                    return null;
                // Whitespace is ignored, so "042917003" and "042 917 003" find the same account.
                return CodeDict.GetValueOrDefault(CleanCode(code));
            }
        }

        #region IEnumerable<AccountEntry> implementation

        /// <summary>
        /// Enumerates accounts in Dict's order.
        /// </summary>
        IEnumerator<AccountEntry> IEnumerable<AccountEntry>.GetEnumerator() => Dict.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Dict.Values.GetEnumerator();

        #endregion

        public int Count => Dict.Count;

        #endregion

        #endregion

        #region private

        #region Projection Data

        readonly Dictionary<Guid, AccountEntry> PersonDict = new();
        readonly Dictionary<AggregateID<Account>, AccountEntry> Dict = new();
        readonly Dictionary<string, AccountEntry> CodeDict = new();

        #endregion

        #region Event Handlers

        void On(AccountRegistered @event)
        {
            // Dictionary.Add throws if the ID, owner GUID or cleaned code is already present. An
            // owner therefore holds at most one account at a time.
            var entry = new AccountEntry(@event.ID, @event.AccountOwner, @event.AccountCode);

            Dict.Add(@event.ID, entry);
            PersonDict.Add(@event.AccountOwner.GetGuid(), entry);
            CodeDict.Add(CleanCode(@event.AccountCode), entry);
        }

        void On(AccountRemoved @event)
        {
            // An unknown ID is ignored. Otherwise the other two indexes are cleared using the
            // removed entry's owner and code.
            if( Dict.Remove(@event.ID, out var entry) )
            {
                PersonDict.Remove(entry.Owner.GetGuid());
                CodeDict.Remove(CleanCode(entry.Code));
            }
        }

        void On(AccountBalanceChanged @event)
        {
            // The indexer throws KeyNotFoundException if the account was never registered or has
            // been removed. The timestamp is converted with ToTimeZone before it is stored.
            Dict[@event.ID].Add(new BalanceEntry(@event.Timestamp.ToTimeZone(), @event.Change));
        }

        #endregion

        /// <summary>
        /// Strips every whitespace character, including inner spaces.
        /// </summary>
        static string CleanCode(string code) => new(code.Where(c => !char.IsWhiteSpace(c)).ToArray());

        #endregion
    }
}
