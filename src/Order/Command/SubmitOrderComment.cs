/*
 * Public command aimed at one Order that carries a Comment value, set once through the constructor
 * or an init accessor and read back by property or deconstruction.
 */
using ALBELOR.ContextComponents.UserManagement.BC;
using System.Diagnostics;

namespace ALBELOR.ContextComponents.Shop.BC.Order.Command
{
    public record SubmitOrderComment : AggregateCommand<Order>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly Comment _comment;

        public SubmitOrderComment(ES.AggregateID<Order> ID, Comment Comment) : base(ID, null)
        {
            _comment = Comment;
        }

        /// <summary>
        /// The property shares its type's name, which C# allows.
        /// </summary>
        public Comment Comment
        {
            get => _comment;
            init => _comment = value;
        }

        public void Deconstruct(out ES.AggregateID<Order> ID, out Comment Comment)
        {
            ID = this.ID;
            Comment = this.Comment;
        }
    }
}
