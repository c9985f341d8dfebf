// Stand-in for the maker's framework (ALBELOR.ES): a small in-memory runtime, the host's part, written
// from what the aggregates, projections and process managers expect of it.
using System.Reflection;
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.MQ;

namespace ALBELOR.ES;

/// <summary>
/// Keeps the events in memory, sends commands to their aggregates and hands every event to the
/// projections and then to the process managers, whose commands it sends in turn.
/// </summary>
public class EventStore
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    private readonly List<IEvent> Stored = new();
    private readonly Dictionary<(Type, Guid), List<IEvent>> Streams = new();
    private readonly Dictionary<Type, object> ProjectionsByType = new();
    private readonly List<object> Projections = new();
    private readonly List<ProjectionBasedProcessManager> Managers = new();
    private readonly Dictionary<(Type, Type), MethodInfo?> Handlers = new();

    /// <summary>
    /// Creates one instance of every projection and process manager in the given assemblies;
    /// constructor parameters are filled with the projections, which are created first.
    /// </summary>
    public EventStore(params Assembly[] assemblies)
    {
        var types = assemblies.Distinct().SelectMany(a => a.GetTypes())
            .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters).ToList();
        foreach (var type in types.Where(IsProjection))
            GetProjection(type);
        foreach (var type in types.Where(typeof(ProjectionBasedProcessManager).IsAssignableFrom))
            Managers.Add((ProjectionBasedProcessManager)Construct(type));
    }

    /// <summary>
    /// The stored events, oldest first.
    /// </summary>
    public IReadOnlyList<IEvent> Events => Stored;

    /// <summary>
    /// Handles the command and everything that follows from it; a rule broken by the command
    /// throws before any of its events is stored.
    /// </summary>
    public void Send(IAggregateCommand command)
    {
        var type = command.GetType();
        while (!(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(AggregateCommand<>)))
            type = type.BaseType ?? throw new ArgumentException($"{command.GetType().Name} is no aggregate command");
        var handle = typeof(EventStore).GetMethod(nameof(Handle), Members)!.MakeGenericMethod(type.GetGenericArguments());
        var events = (List<IInfrastructureEvent>)Call(handle, this, command)!;
        foreach (var @event in events)
            Publish(@event);
    }

    private List<IInfrastructureEvent> Handle<T>(AggregateCommand<T> command)
    {
        var aggregate = (AggregateRoot<T>)Activator.CreateInstance(typeof(T), nonPublic: true)!;
        aggregate.ID = command.ID;
        if (!Streams.TryGetValue((typeof(T), command.ID.ID), out var stream))
            Streams.Add((typeof(T), command.ID.ID), stream = new());
        foreach (var @event in stream)
            aggregate.Apply(@event);

        var handler = FindOn(typeof(T), command.GetType())
            ?? throw new InvalidOperationException($"{typeof(T).Name} has no handler for {command.GetType().Name}");
        var events = ((IEnumerable<IInfrastructureEvent>)Call(handler, aggregate, command)!).ToList();
        foreach (var @event in events.OfType<IEvent>())
        {
            if (@event is AggregateEvent<T> aggregateEvent)
                aggregateEvent.Timestamp = DateTimeOffset.Now;
            stream.Add(@event);
            Stored.Add(@event);
            aggregate.Apply(@event);
        }
        return events;
    }

    private void Publish(IInfrastructureEvent @event)
    {
        foreach (var projection in Projections)
            if (FindOn(projection.GetType(), @event.GetType()) is { } handler)
                Call(handler, projection, @event);

        var commands = new List<IAggregateCommand>();
        foreach (var manager in Managers)
            if (FindOn(manager.GetType(), @event.GetType()) is { } handler)
                commands.AddRange((IEnumerable<IAggregateCommand>)Call(handler, manager, @event)!);
        foreach (var command in commands)
            Send(command);
    }

    /// <summary>
    /// The On method of the type or its base types whose parameter fits the argument most closely.
    /// </summary>
    private MethodInfo? FindOn(Type target, Type argument)
    {
        if (Handlers.TryGetValue((target, argument), out var found))
            return found;
        for (var type = target; type is not null; type = type.BaseType)
            foreach (var method in type.GetMethods(Members | BindingFlags.DeclaredOnly))
            {
                var parameters = method.GetParameters();
                if (method.Name != "On" || parameters.Length != 1 || !parameters[0].ParameterType.IsAssignableFrom(argument))
                    continue;
                if (found is null || found.GetParameters()[0].ParameterType.IsAssignableFrom(parameters[0].ParameterType))
                    found = method;
            }
        return Handlers[(target, argument)] = found;
    }

    private object GetProjection(Type type)
    {
        if (!ProjectionsByType.TryGetValue(type, out var projection))
        {
            projection = Construct(type);
            ProjectionsByType.Add(type, projection);
            Projections.Add(projection);
        }
        return projection;
    }

    private object Construct(Type type)
    {
        var constructor = type.GetConstructors(Members).OrderByDescending(c => c.GetParameters().Length).First();
        var arguments = constructor.GetParameters().Select(p => GetProjection(p.ParameterType)).ToArray();
        return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    private static bool IsProjection(Type type)
    {
        for (var b = type.BaseType; b is not null; b = b.BaseType)
            if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Projection<>))
                return true;
        return false;
    }

    private static object? Call(MethodInfo method, object target, object argument) =>
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new[] { argument }, null);
}
