/*
 * Defines the account aggregate in an event-sourced style. Its command handlers check each command
 * and yield the matching event. Apply accepts the three account event types but changes no state
 * from them, so the checks use only the command's own data. A rejected balance change throws
 * BCException before any event is yielded.
 */
using ALBELOR.ContextComponents.Shop.BC.Account.Command;
using ALBELOR.ContextComponents.Shop.BC.Account.Event;
using ALBELOR.ES;
using ALBELOR.MQ;
using ALBELOR.Sys;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ALBELOR.ContextComponents.Shop.BC.Account
{
    public class Account : AggregateRoot<Account>
    {
        #region private

        bool IsExisting;

        #region On { commands }

        IEnumerable<IInfrastructureEvent> On(RegisterAccount cmd)
        {
            yield return new AccountRegistered(cmd.ID, cmd.AccountOwner, cmd.AccountCode);
        }

        IEnumerable<IInfrastructureEvent> On(RemoveAccount cmd)
        {
            yield return new AccountRemoved(cmd.ID);
        }

        IEnumerable<IInfrastructureEvent> On(ChangeAccountBalance cmd)
        {
            // A zero amount is refused first, for either kind of change, so the sign checks below
            // only ever see non-zero amounts.
            if( cmd.Change.Amount == 0 )
                throw new BCException<Account>("balance change can't be 0", cmd.ID);

            // Credits carry a negative sign and debits a positive one. A credit of -20 passes, a
            // credit of +20 throws, and a debit of +20 passes. Any other IBalanceChange type is
            // rejected.
            if( cmd.Change is CreditInfo credit )
            {
                if( credit.Type == CreditType.None )
                    throw new BCException<Account>("type of balance change has to be specified", cmd.ID);
                if( credit.Amount > 0 )
                    throw new BCException<Account>("credit balance change cannot be positive", cmd.ID);
            }
            else if( cmd.Change is DebitInfo debit )
            {
                if( debit.Type == DebitType.None )
                    throw new BCException<Account>("type of balance change has to be specified", cmd.ID);
                if( debit.Amount < 0 )
                    throw new BCException<Account>("debit balance change cannot be negative", cmd.ID);
            }
            else
                throw new BCException<Account>("balance change not specified", cmd.ID);

            yield return new AccountBalanceChanged(cmd.ID, cmd.Change);
        }


        #endregion

        #region On { events }

        public override void
        Apply(IEvent @event)
        {
            // Accepted events return without touching state. Any other event type falls through to
            // NotImplementedException.
            switch( @event )
            {
                #region General

                case AccountRegistered _:
                case AccountRemoved _:
                case AccountBalanceChanged _:
                    return;

                    #endregion

            }

            throw new NotImplementedException();
        }

        #endregion
        #endregion
    }
}
