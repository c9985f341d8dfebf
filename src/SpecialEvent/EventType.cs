namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent
{
    /// <summary>
    /// Kind of a special event.
    /// </summary>
    public enum EventType
    {
        Tandem
    }
}
