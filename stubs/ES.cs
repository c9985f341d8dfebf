// Stand-in for the maker's framework (ALBELOR.ES): a small working replacement written from its callers.
using ALBELOR.MQ;

namespace ALBELOR.ES;

/// <summary>
/// Typed identity of an aggregate; default means "no id".
/// </summary>
public readonly record struct AggregateID<T>(Guid ID)
{
    public static AggregateID<T> Create() => new(Guid.NewGuid());

    public override string ToString() => ID.ToString();
}

/// <summary>
/// Marker of the data objects that commands and events carry.
/// </summary>
public interface ITransferObject
{
}

/// <summary>
/// Data that validates itself for the aggregate it is sent to.
/// </summary>
public interface IInfo
{
    void AssertValidInfo<T>(AggregateID<T> id);
}

/// <summary>
/// A command addressed to one aggregate.
/// </summary>
public interface IAggregateCommand
{
}

/// <summary>
/// An event that is passed on to projections and process managers but neither stored nor applied.
/// </summary>
public abstract record InfrastructureEvent<T>(AggregateID<T> ID) : IInfrastructureEvent;

/// <summary>
/// Base of the aggregates: private On(command) handlers yield events, Apply rebuilds the state.
/// </summary>
public abstract class AggregateRoot<T>
{
    public AggregateID<T> ID { get; protected internal set; }

    public abstract void Apply(IEvent @event);
}

/// <summary>
/// Base of the read models; the live instance of each is kept in Instance.
/// </summary>
public abstract class Projection<T>
{
    public static T Instance { get; private set; }

    protected Projection()
    {
        Instance = (T)(object)this;
    }
}

/// <summary>
/// Base of the process managers: On(event) handlers yield further commands.
/// </summary>
public abstract class ProjectionBasedProcessManager
{
}

/// <summary>
/// A rule of the bounded context was broken by a command for the given aggregate.
/// </summary>
public class BCException<T>(string message, AggregateID<T> id) : Exception(message)
{
    public AggregateID<T> ID { get; } = id;
}

/// <summary>
/// The clock of the bounded context.
/// </summary>
public static class Time
{
    public static DateOnly Today => DateOnly.FromDateTime(DateTime.Now);

    public static Sys.LocalDateTime NowLocal => new(DateTime.Now);
}
