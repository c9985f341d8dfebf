using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Event;

/// <summary>
/// <see cref="Client"/> has submitted a <see cref="Comment"/> for an <see cref="Event.Order"/>.
/// </summary>
public record OrderCommentSubmitted(AggregateID<Order> ID, Comment Comment) : AggregateEvent<Order>(ID);
