// Stand-in for the maker's framework (ALBELOR.MQ): a small working replacement written from its callers.
namespace ALBELOR.MQ;

/// <summary>
/// An event that is stored in an aggregate's stream and applied to rebuild the aggregate.
/// </summary>
public interface IEvent
{
}

/// <summary>
/// Anything an aggregate's command handler yields: stored events and events that are only passed on.
/// </summary>
public interface IInfrastructureEvent
{
}
