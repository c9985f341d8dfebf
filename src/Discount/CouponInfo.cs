namespace ALBELOR.ContextComponents.Shop.BC.Discount
{
    using System.Text.Json.Serialization;
    using ALBELOR.ES;
    using ALBELOR.Sys;
    using ProductCatalog;

    /// <summary>
    ///     クーポン
    /// </summary>
    public record CouponInfo
        ( string ActivationCode, AggregateID<Product> ProductID ) : ITransferObject;
}
