/*
 * Bundles an order's contact details and extra information, both passed to the constructor, with a
 * point of sale, order type, remarks and external reference that are set through object
 * initializers.
 */
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order;

public record OrderInfo : ITransferObject
{
    public OrderInfo(ContactInfo contact, IExtraOrderInfo extraInfo)
    {
        Contact = contact;
        ExtraInfo = extraInfo;
    }

    public ContactInfo Contact { get; init; }
    public IExtraOrderInfo ExtraInfo { get; init; }

    /// <summary>
    /// Keeps its default value unless an initializer sets it.
    /// </summary>
    public PointOfSale PointOfSale { get; init; }

    /// <summary>
    /// <see cref="OrderType.AdditionalProducts"/> is used only with non-fiscalized orders for
    /// <see cref="OrderType.PhysicalOrder"/>.
    /// </summary>
    public OrderType OrderType { get; init; }

    public string? Remarks { get; init; }
    public string? ExternalReference { get; init; }
}
