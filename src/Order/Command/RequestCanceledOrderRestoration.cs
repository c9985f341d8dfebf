/*
 * Public command that carries nothing beyond the target Order ID, which is also the only value its
 * deconstruction returns.
 */
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    public record RequestCanceledOrderRestoration : AggregateCommand<Order>
    {
        public RequestCanceledOrderRestoration(ES.AggregateID<Order> ID) : base(ID, null)
        {
        }

        public void Deconstruct(out ES.AggregateID<Order> ID)
        {
            ID = this.ID;
        }
    }
}
