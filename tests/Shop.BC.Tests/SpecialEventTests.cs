/*
 * Checks how the special-event projection reflects commands for opening, editing, disabling and
 * enabling events, and how it indexes event managers. Each test starts its own store. It then
 * reads SpecialEventProjection.Instance, which is static and shared, so the tests run one after
 * another. Helper builders fill in an event's title, description, site, quantity and managers on
 * top of the default info.
 */
using ALBELOR.ContextComponents.Shop.BC.SpecialEvent;
using ALBELOR.ContextComponents.Shop.BC.SpecialEvent.Command;
using ALBELOR.ES;
using ALBELOR.Sys;
using Xunit;

namespace Shop.BC.Tests;

public class SpecialEventTests
{
    /// <summary>
    /// Every manager shares the last name and phone, and receives no notifications; only the first
    /// name and email vary.
    /// </summary>
    static EventManager Manager(string first, string email) => new(first, "Berg", email, "0301234", EventNotificationType.None);

    static SpecialEventInfo Info(string title, params EventManager[] managers) => SpecialEventInfo.Default() with
    {
        Title = LocalizableString.T(title), EventDescription = LocalizableString.T("Jump at dawn"),
        SiteIdentity = "north", AllowedQuantity = 8, EventManagers = managers
    };

    [Fact]
    public void OpenedEditedAndDisabledEventIsProjected()
    {
        var store = Shop.Start();
        var id = AggregateID<SpecialEvent>.Create();
        store.Send(new OpenSpecialEvent(id, Info("Tandem day", Manager("Anna", "anna@example.org"))));
        store.Send(new DisableSpecialEvent(id));
        // The edit comes after the disable, and the entry stays disabled, so editing does not
        // reset that state.
        store.Send(new EditSpecialEvent(id, Info("Tandem night", Manager("Anna", "anna@example.org"))));

        // Assert.Single expects the projection to hold only the event opened through this store.
        var entry = Assert.Single(SpecialEventProjection.Instance.GetAllEventEntries());
        Assert.Equal("Tandem night", (string)entry.Info.Title);
        Assert.True(entry.IsDisabled);
        Assert.Equal("Anna", SpecialEventProjection.Instance["anna@example.org"].FirstName);
    }

    [Fact]
    public void EnablingAnEnabledAndDisablingADisabledEventThrow()
    {
        var store = Shop.Start();
        var id = AggregateID<SpecialEvent>.Create();
        store.Send(new OpenSpecialEvent(id, Info("Tandem day")));
        // A new event is enabled, so enabling it again is refused.
        Assert.Throws<BCException<SpecialEvent>>(() => store.Send(new EnableSpecialEvent(id)));

        store.Send(new DisableSpecialEvent(id));
        Assert.Throws<BCException<SpecialEvent>>(() => store.Send(new DisableSpecialEvent(id)));
        store.Send(new EnableSpecialEvent(id));
        Assert.False(SpecialEventProjection.Instance[id].IsDisabled);
    }

    [Fact]
    public void ManagersAreKeyedByEmailAndTheFirstSeenIsKept()
    {
        var store = Shop.Start();
        store.Send(new OpenSpecialEvent(AggregateID<SpecialEvent>.Create(), Info("Day", Manager("Anna", "a@example.org"))));
        // Anja reuses Anna's email, and Ben is new.
        store.Send(new OpenSpecialEvent(AggregateID<SpecialEvent>.Create(),
            Info("Night", Manager("Anja", "a@example.org"), Manager("Ben", "b@example.org"))));

        // The two events list three managers, but duplicate emails collapse to two entries.
        Assert.Equal(2, SpecialEventProjection.Instance.GetEventManagers().Count());
        Assert.Equal("Anna", SpecialEventProjection.Instance["a@example.org"].FirstName);
        Assert.Equal("Ben", SpecialEventProjection.Instance["b@example.org"].FirstName);
        // An unknown email, even an empty one, yields null rather than throwing.
        Assert.Null(SpecialEventProjection.Instance[""]);
    }

    [Fact]
    public void SearchStringsAreTheTextsThenEachManagersContact()
    {
        var store = Shop.Start();
        var id = AggregateID<SpecialEvent>.Create();
        store.Send(new OpenSpecialEvent(id, Info("Tandem day", Manager("Anna", "a@example.org"))));

        // Expects the title, description and site, a further "Tandem" entry, then the manager's
        // first name, last name, email and phone, in that order.
        Assert.Equal(["Tandem day", "Jump at dawn", "north", "Tandem", "Anna", "Berg", "a@example.org", "0301234"],
            SpecialEventProjection.Instance[id].GetPropertyStrings());
    }
}
