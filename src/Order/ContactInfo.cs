using ALBELOR.ES;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.Order;

/// <summary>
/// Birthday is a DateOnly and not nullable, so an unknown birthday is left as default(DateOnly).
/// </summary>
public record ContactInfo(
    string? FirstName,
    string? LastName,
    string? Company,
    string? EMail,
    string? Phone1,
    string? Phone2,
    string? AddressLine1,
    string? AddressLine2,
    DateOnly Birthday,
    string? ZIP,
    string? City,
    string? Country,
    string? StateRegion,
    Languages Language) : ITransferObject
{
    /// <summary>
    /// Creates an instance of <see cref="ContactInfo"/> using provided data;
    /// other properties are left unspecified (null/default values).
    /// </summary>
    /// <param name="firstName"></param>
    /// <param name="lastName"></param>
    /// <param name="email"></param>
    /// <param name="phone1"></param>
    /// <param name="language"></param>
    /// <returns></returns>
    public static ContactInfo FromLimitedInfo(string firstName, string lastName, string email, string phone1,
        Languages language)
        => new(firstName, lastName, null, email, phone1, null, null, null, default, null, null, null, null, language);

    /// <summary>
    /// Creates an empty instance of <see cref="ContactInfo"/> where all properties are left unspecified (null/default values).
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    public static ContactInfo Default(Languages language)
        => FromLimitedInfo(null, null, null, null, language);
    
    /// <summary>
    /// Performs fulltext search
    /// </summary>
    /// <param name="query"></param>
    /// <returns></returns>
    public bool Contains(string query)
    {
        // Case-insensitive substring match; a null property never matches.
        bool matchPredicate(string? prop) => prop?.Contains(query, StringComparison.OrdinalIgnoreCase) ?? false;

        // Company, phones and address are not searched.
        return matchPredicate(FirstName) || matchPredicate(LastName) || matchPredicate(EMail);
    }

    
    /// <summary>
    /// At least one given value must have 3 or more symbols; every given value must be matched.
    /// </summary>
    /// <param name="firstName"></param>
    /// <param name="lastName"></param>
    /// <param name="email"></param>
    /// <param name="phone"></param>
    /// <returns></returns>
    public bool Contains(string? firstName, string? lastName, string? email, string? phone)
    {
        // printable minimum 3 symbols for a statement to be valid
        bool isTooShort(string? value) => string.IsNullOrEmpty(value) || value.Length < 3;
        // Each query under 3 characters counts as not given; if none of the four reaches 3
        // characters, the search matches nothing rather than everything.
        if (isTooShort(firstName) && isTooShort(lastName) && isTooShort(email) && isTooShort(phone))
            return false;

        // A record with no first name, last name, e-mail or primary phone never matches, even when
        // the query values would otherwise be skipped as empty.
        if (string.IsNullOrEmpty(FirstName) && string.IsNullOrEmpty(LastName) && string.IsNullOrEmpty(EMail) &&
            string.IsNullOrEmpty(Phone1))
        {
            return false;
        }

        // An empty or null query value is skipped and always matches; a null property fails any
        // non-empty query.
        static bool matchProperty(string? infoValue, string? query)
            => string.IsNullOrEmpty(query) || (infoValue?.Contains(query, StringComparison.OrdinalIgnoreCase) ?? false);

        // All given values must match, so "Ann" plus "gmail" needs both FirstName containing "Ann"
        // and EMail containing "gmail". Phone2 is never searched.
        return matchProperty(FirstName, firstName) && matchProperty(LastName, lastName) && matchProperty(EMail, email)
               && matchProperty(Phone1, phone);
    }
}
