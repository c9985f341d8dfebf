/*
 * Invoice aggregate that turns issue, reverse and print commands into events. Issue and reverse
 * stamp the invoice info with the next number from the provider carried in the command, so
 * numbering happens when the aggregate handles the command, not when the process manager creates
 * it. Printing requires an invoice that was issued or reversed, which Apply records in IsExisting.
 */
using ALBELOR.ContextComponents.Shop.BC.Invoice.Command;
using ALBELOR.ContextComponents.Shop.BC.Invoice.Event;
using ALBELOR.ES;
using ALBELOR.MQ;

namespace ALBELOR.ContextComponents.Shop.BC.Invoice;

public class Invoice : AggregateRoot<Invoice>
{
    private bool IsExisting;

    private IEnumerable<IInfrastructureEvent> On(IssueInvoice cmd)
    {
        var nextNumber = cmd.NumberProvider.NextNumber(cmd.Invoice);
        var info = cmd.Invoice with { Number = nextNumber };
        yield return new InvoiceIssued(cmd.ID, info);
    }
    
    private IEnumerable<IInfrastructureEvent> On(ReverseInvoice cmd)
    {
        var nextNumber = cmd.NumberProvider.NextNumber(cmd.InvoiceInfo);
        var info = cmd.InvoiceInfo with { Number = nextNumber };
        yield return new InvoiceReversed(cmd.ID, info);
    }
    
    private IEnumerable<IInfrastructureEvent> On(PrintInvoice cmd)
    {
        ValidationHelper.AssertNotDefaultExistsAndNotClosed(cmd.ID, IsExisting);
        yield return new InvoicePrinted(cmd.ID);
    }
    
    public override void Apply(IEvent @event)
    {
        switch (@event)
        {
            case InvoiceIssued _ or InvoiceReversed _:
                IsExisting = true;
                break;
            case InvoicePrinted _:
                break;
            default:
                // Any other event type is rejected with an exception.
                throw new NotImplementedException();
        }
    }
}
