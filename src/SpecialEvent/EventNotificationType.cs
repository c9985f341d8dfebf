namespace ALBELOR.ContextComponents.Shop.BC.SpecialEvent
{
    /// <summary>
    /// Which notifications an event manager receives.
    /// </summary>
    public enum EventNotificationType
    {
        None
    }
}
