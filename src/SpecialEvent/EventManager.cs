/*
 * Holds the contact details of an event's manager and how they are notified. These details can be
 * searched through their text values.
 */
using ALBELOR.ContextComponents.UserManagement.BC.IdentityAndAccess;
using ALBELOR.ES;
using ALBELOR.Sys;
using System.Collections.Generic;

namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent
{
    public record EventManager(
        string FirstName,
        string LastName,
        string EmailAddress,
        string PhoneNumber,
        EventNotificationType EventNotificationType) : IEventManager, ITransferObject, ISearchable
    {
        /// <summary>
        /// The incoming interface carries no notification preference, so the copy always starts
        /// with EventNotificationType.None.
        /// </summary>
        public static EventManager FromIEventManager(IEventManager m) => new(m.FirstName, m.LastName, m.EmailAddress, m.PhoneNumber, EventNotificationType.None);

        /// <summary>
        /// Only the four contact fields are returned for search; the notification type is left out.
        /// </summary>
        public IEnumerable<string> GetPropertyStrings()
        {
            yield return FirstName;
            yield return LastName;
            yield return EmailAddress;
            yield return PhoneNumber;
        }
    }
}
