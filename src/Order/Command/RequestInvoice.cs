/*
 * Public command holding only the ID of the Order it targets, which a one-part deconstruction
 * returns.
 */
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    public record RequestInvoice : AggregateCommand<Order>
    {
        public RequestInvoice(ES.AggregateID<Order> ID) : base(ID, null)
        {
        }

        public void Deconstruct(out ES.AggregateID<Order> ID)
        {
            ID = this.ID;
        }
    }
}
