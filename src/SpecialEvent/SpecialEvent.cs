/*
 * Event-sourced aggregate for a special event. Open and edit commands always emit their event.
 * Enable and disable commands emit an event only after checking the current state. Apply then
 * updates that state from each emitted or replayed event.
 */
using ALBELOR.ES;
using ALBELOR.MQ;
using System;
using System.Collections.Generic;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent
{
    public class SpecialEvent : AggregateRoot<SpecialEvent>
    {
        private bool IsExisting = false;
        /// <summary>
        /// Starts false, so a newly opened event counts as enabled until a SpecialEventDisabled
        /// event is applied.
        /// </summary>
        private bool Disabled = false;

        IEnumerable<IInfrastructureEvent> On(Command.OpenSpecialEvent cmd)
        {
            yield return new Event.SpecialEventOpened(cmd.ID, cmd.Info);
        }
        IEnumerable<IInfrastructureEvent> On(Command.EditSpecialEvent cmd)
        {
            yield return new Event.SpecialEventEdited(cmd.ID, cmd.Info);
        }
        /// <summary>
        /// These handlers are iterators, so the state check and its exception run only when the
        /// returned sequence is enumerated, not when On is called.
        /// </summary>
        IEnumerable<IInfrastructureEvent> On(Command.EnableSpecialEvent cmd)
        {
            if (!Disabled) throw new BCException<SpecialEvent>("is already enabled", cmd.ID);

            yield return new Event.SpecialEventEnabled(cmd.ID);
        }
        IEnumerable<IInfrastructureEvent> On(Command.DisableSpecialEvent cmd)
        {
            if (Disabled) throw new BCException<SpecialEvent>("is already disabled", cmd.ID);

            yield return new Event.SpecialEventDisabled(cmd.ID);
        }

        /// <summary>
        /// Only enable and disable change state; opened and edited events carry info the aggregate
        /// does not keep. Any other event type throws NotImplementedException.
        /// </summary>
        public override void Apply(IEvent @event)
        {
            switch (@event)
            {
                case Event.SpecialEventEnabled: 
                    Disabled = false; 
                    break;
                case Event.SpecialEventDisabled: 
                    Disabled = true; 
                    break;
                case Event.SpecialEventEdited:
                case Event.SpecialEventOpened: 
                    break;
                default: 
                    throw new NotImplementedException();
            }
        }
    }
}
