/*
 * Exception that ProductGrid throws when a command breaks a grid rule, carrying the grid's id in
 * ID alongside the message.
 */
using System;
using System.Runtime.Serialization;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid;

[Serializable]
public class ProductQuickSelectException : Exception
{
    /// <summary>
    /// Stays at the default when built through the parameterless or serialization constructor.
    /// </summary>
    public readonly AggregateID<ProductGrid> ID;
    
    public ProductQuickSelectException() { }
    public ProductQuickSelectException(string message, AggregateID<ProductGrid> id) : base(message) { ID = id; }
    public ProductQuickSelectException(string message, AggregateID<ProductGrid> id, Exception inner) : base(message, inner) { ID = id; }
    protected ProductQuickSelectException(
        SerializationInfo info,
        StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Takes the id first and the message second, the reverse of the constructors. ProductGrid
    /// passes TError members as the message.
    /// </summary>
    public static ProductQuickSelectException Create(AggregateID<ProductGrid> id, string message)
        => new(message, id);
}
