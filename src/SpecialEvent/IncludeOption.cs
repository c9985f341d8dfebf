namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent
{
    /// <summary>
    /// How a product is included in a special event; None is not a valid choice.
    /// </summary>
    public enum IncludeOption
    {
        None
    }
}
