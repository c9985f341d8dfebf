/*
 * Internal command, usable only inside its assembly, that carries just the target Order ID and
 * deconstructs to it.
 */
using ALBELOR.ContextComponents.UserManagement.BC;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    record RestoreCanceledOrder : AggregateCommand<Order>
    { 
        public RestoreCanceledOrder(ES.AggregateID<Order> ID) : base(ID, null)
        {
        }

        public void Deconstruct(out ES.AggregateID<Order> ID)
        {
            ID = this.ID;
        }
    }
}
