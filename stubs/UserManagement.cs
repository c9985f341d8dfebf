// Stand-in for the maker's framework (ALBELOR.ContextComponents.UserManagement.BC): a small working
// replacement written from its callers.
using ALBELOR.ES;
using ALBELOR.MQ;

namespace ALBELOR.ContextComponents.UserManagement.BC
{
    /// <summary>
    /// A permission a command may be sent with.
    /// </summary>
    public class BasePermission
    {
    }

    /// <summary>
    /// Base of the commands addressed to an aggregate of type T.
    /// </summary>
    public abstract record AggregateCommand<T> : IAggregateCommand
    {
        public AggregateID<T> ID { get; init; }

        public BasePermission Permission { get; init; }

        protected AggregateCommand(AggregateID<T> id, BasePermission permission = null)
        {
            ID = id;
            Permission = permission;
        }
    }

    /// <summary>
    /// Base of the stored events of an aggregate of type T; stamped when stored.
    /// </summary>
    public abstract record AggregateEvent<T>(AggregateID<T> ID) : InfrastructureEvent<T>(ID), IEvent
    {
        public DateTimeOffset Timestamp { get; internal set; }
    }
}

namespace ALBELOR.ContextComponents.UserManagement.BC.IdentityAndAccess
{
    /// <summary>
    /// A user who manages events.
    /// </summary>
    public interface IEventManager
    {
        string FirstName { get; }
        string LastName { get; }
        string EmailAddress { get; }
        string PhoneNumber { get; }
    }
}
