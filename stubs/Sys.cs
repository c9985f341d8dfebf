// Stand-in for the maker's framework (ALBELOR.Sys): a small working replacement written from its callers.
namespace ALBELOR.Sys;

/// <summary>
/// The languages of the texts; Current is the language of the running program.
/// </summary>
public enum Languages
{
    Current,
    English,
    German,
}

/// <summary>
/// A text in English and German.
/// </summary>
public class InternationalString(string english, string german)
{
    public string GetText(Languages language) => language == Languages.German ? german : english;

    public override string ToString() => GetText(Languages.Current);
}

/// <summary>
/// A text with a base value and values per language where they differ from it.
/// </summary>
public class LocalizableString
{
    private readonly Dictionary<Languages, string> Values = new();

    private string BaseValue;

    /// <summary>
    /// Makes a text from its English value and, optionally, its German one.
    /// </summary>
    public static LocalizableString T(string english = null, string german = null)
    {
        var text = new LocalizableString { BaseValue = english };
        if (german is not null)
            text.SetValue(Languages.German, german);
        return text;
    }

    public void SetValue(Languages language, string value) => Values[language] = value;

    public string GetValue(Languages language) => Values.GetValueOrDefault(language) ?? BaseValue;

    public override string ToString() => GetValue(Languages.Current);

    public static implicit operator string(LocalizableString text) => text?.ToString();
}

/// <summary>
/// A date and time of the local time zone.
/// </summary>
public readonly struct LocalDateTime(DateTime value) : IComparable<LocalDateTime>
{
    public DateTime Value { get; } = value;

    public DateOnly Date => DateOnly.FromDateTime(Value);

    public LocalDateTime Add(TimeSpan span) => new(Value.Add(span));

    public int CompareTo(LocalDateTime other) => Value.CompareTo(other.Value);

    public static bool operator <(LocalDateTime a, LocalDateTime b) => a.Value < b.Value;

    public static bool operator >(LocalDateTime a, LocalDateTime b) => a.Value > b.Value;

    public override string ToString() => Value.ToString("yyyy-MM-dd HH:mm");
}

/// <summary>
/// Something whose texts can be searched.
/// </summary>
public interface ISearchable
{
    IEnumerable<string> GetPropertyStrings();
}

/// <summary>
/// Conversions to the local time zone.
/// </summary>
public static class TimeExtensions
{
    public static DateTimeOffset ToTimeZone(this DateTimeOffset value) => value.ToLocalTime();

    public static LocalDateTime ToTimeZoneLocal(this DateTimeOffset value) => new(value.LocalDateTime);

    public static DateOnly ToTimeZoneDate(this DateTimeOffset value) => DateOnly.FromDateTime(value.LocalDateTime);

    public static DateTimeOffset ToOffset(this DateOnly date, TimeOnly time) => new(date.ToDateTime(time, DateTimeKind.Local));

    public static string CompactString(this Guid guid) => guid.ToString("N");
}
