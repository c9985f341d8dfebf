// Stand-in for the maker's framework (ALBELOR.ES): a small working replacement written from its callers.
namespace ALBELOR.ES;

/// <summary>
/// Checks of command data; each throws a BCException when its rule fails.
/// </summary>
public static class ValidationHelper
{
    public static void AssertNotDefault<TValue, T>(AggregateID<TValue> value, AggregateID<T> id)
    {
        if (value == default)
            throw new BCException<T>($"{typeof(TValue).Name} id must be set", id);
    }

    public static void AssertNotDefault<TValue>(AggregateID<TValue> value, string name)
    {
        if (value == default)
            throw new BCException<TValue>($"{name} must be set", value);
    }

    public static void AssertNotDefaultDoesntExistAndNotClosed<T>(AggregateID<T> id, bool isExisting, bool isClosed = false)
    {
        AssertNotDefault(id, id);
        AssertDoesNotExists(isExisting, id);
        if (isClosed)
            throw new BCException<T>($"{typeof(T).Name} is closed", id);
    }

    public static void AssertNotDefaultExistsAndNotClosed<T>(AggregateID<T> id, bool isExisting, bool isClosed = false)
    {
        AssertNotDefault(id, id);
        AssertExists(isExisting, id);
        if (isClosed)
            throw new BCException<T>($"{typeof(T).Name} is closed", id);
    }

    public static void AssertValidInfo<T>(AggregateID<T> id, IInfo info)
    {
        AssertNotNull(info, id, "info");
        info.AssertValidInfo(id);
    }

    public static void AssertValidInfoArray<T>(IEnumerable<IInfo> infos, int minCount, AggregateID<T> id)
    {
        AssertNotNull(infos, id, "infos");
        if (infos.Count() < minCount)
            throw new BCException<T>($"at least {minCount} entries needed", id);
        foreach (var info in infos)
            AssertValidInfo(id, info);
    }

    public static void AssertNotNullOrEmpty<T>(string value, AggregateID<T> id, string name = null)
    {
        if (string.IsNullOrEmpty(value))
            throw new BCException<T>($"{name ?? "value"} must not be empty", id);
    }

    public static void AssertNotNull<T>(object value, AggregateID<T> id, string name)
    {
        if (value is null)
            throw new BCException<T>($"{name ?? "value"} must be given", id);
    }

    public static void AssertPositive<T>(decimal value, AggregateID<T> id, string name = null)
    {
        if (value <= 0)
            throw new BCException<T>($"{name ?? "value"} must be positive", id);
    }

    public static void AssertValidQuantity<T>(int value, AggregateID<T> id, string name)
    {
        if (value <= 0)
            throw new BCException<T>($"{name ?? "quantity"} must be at least 1", id);
    }

    public static void AssertExists<T>(bool isExisting, AggregateID<T> id)
    {
        if (!isExisting)
            throw new BCException<T>($"{typeof(T).Name} does not exist", id);
    }

    public static void AssertDoesNotExists<T>(bool isExisting, AggregateID<T> id)
    {
        if (isExisting)
            throw new BCException<T>($"{typeof(T).Name} exists already", id);
    }

    public static void AssertEnabled<T>(bool isEnabled, AggregateID<T> id)
    {
        if (!isEnabled)
            throw new BCException<T>($"{typeof(T).Name} is disabled", id);
    }

    public static void AssertNotEnabled<T>(bool isEnabled, AggregateID<T> id)
    {
        if (isEnabled)
            throw new BCException<T>($"{typeof(T).Name} is enabled", id);
    }
}
