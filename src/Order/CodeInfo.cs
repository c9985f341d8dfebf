namespace ALBELOR.ContextComponents.Shop.BC.Order;

using System;
using ALBELOR.ES;

/// <summary>
/// TransferObject: General entity. Contains a string identifying an order item like for example a discount group.
/// </summary>
public record CodeInfo : ITransferObject {

    /// <summary>
    /// Held in a backing field so that the internal SetCode can replace the code after
    /// construction; an init-only auto-property could not be written again once the object is
    /// built.
    /// </summary>
    string? _Code;
    public string? Code { get => _Code; init => _Code = value; }

    /// <summary>
    /// A null code is accepted, and Contains then returns false for any search value instead of
    /// throwing.
    /// </summary>
    public CodeInfo(string? code) => _Code = code;

    /// <summary>
    /// Returns a <see cref="CodeInfo"/> object that represents lack of information.
    /// </summary>
    public static CodeInfo Default { get => new((string?)null); }

    /// <summary>
    /// Internal method to set the inner code, triggered by handlers.
    /// </summary>
    /// <param name="code">The new inner code.</param>
    internal void SetCode(string? code) => _Code = code;

    /// <summary>
    /// Checks for containment of the provided string value, using <see cref="StringComparison.OrdinalIgnoreCase"/>.
    /// </summary>
    /// <param name="code">The string to check for containment.</param>
    /// <returns>True, when the inner string contains the value parameter, false if the code property is null.</returns>
    public bool Contains(string code) => Code?.Contains(code, StringComparison.OrdinalIgnoreCase) ?? false;
}
