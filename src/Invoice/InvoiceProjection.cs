/*
 * Builds a read model of invoices grouped by their order, fed by invoice events. An issued event
 * creates the order's group or extends it. A reversed event marks that group's current latest
 * entry as reversed and appends a reversion entry. A printed event finds the order through the
 * invoice-to-order map and sets the print flags. Each group keys entries by invoice ID, tracks the
 * most recently added one, and links every later entry to its predecessor. Reversal and print
 * events must follow an issue for the same order or invoice, because their lookups index the
 * dictionaries directly and would throw.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using ALBELOR.ContextComponents.Shop.BC.Invoice.Event;
using ALBELOR.ES;
using ALBELOR.MQ;

namespace ALBELOR.ContextComponents.Shop.BC.Invoice;

public class InvoiceProjection : Projection<InvoiceProjection>, IEnumerable<InvoiceProjection.InvoiceGroup>
{

  /// <summary>
  /// Yields the default, null, for an order that has had no invoice events.
  /// </summary>
  public InvoiceGroup this[AggregateID<Order.Order> id] => Dict.GetValueOrDefault(id);

  private readonly Dictionary<AggregateID<Order.Order>, InvoiceGroup> Dict = new();

  /// <summary>
  /// Lets InvoicePrinted, which carries only the invoice ID, find the order group.
  /// </summary>
  private readonly Dictionary<AggregateID<Invoice>, AggregateID<Order.Order>> Invoices = new();


  IEnumerator<InvoiceGroup> IEnumerable<InvoiceGroup>.GetEnumerator() => Dict.Values.GetEnumerator();
  IEnumerator IEnumerable.GetEnumerator() => Dict.Values.GetEnumerator();

  public int Count => Dict.Count;

  /// <summary>
  ///   <para>Retrieves all invoice entries that are within the given date range.</para>
  /// </summary>
  public IEnumerable<InvoiceEntry> GetInvoiceForDateRange(DateOnly start, DateOnly end)
  {
    // Select all invoice entries for each order.
    foreach (var entry in Dict
               .SelectMany(ig => ig.Value.Invoices)
               .ToArray()
               .Where(i => i.Info.Date >= start && i.Info.Date <= end)
            )
    {
      // Both bounds are inclusive, so a range from 1 to 31 March also yields invoices dated on
      // either of those days.
      yield return entry;
    }
  }

  private void On(InvoiceIssued @event)
  {
    var orderID = @event.Invoice.OrderID;
    var entry = new InvoiceEntry(@event.ID, @event.Invoice, @event.Timestamp);
    if (!Dict.TryGetValue(orderID, out var group))
      Dict.Add(orderID, new InvoiceGroup(orderID, entry));
    else
      group.Add(entry);
    // Add throws if the same invoice ID is issued twice.
    Invoices.Add(@event.ID, orderID);
  }


  private void On(InvoiceReversed @event)
  {
    var orderID = @event.Invoice.OrderID;
    var group = Dict[orderID];
    // The entry marked reversed is whatever the group's latest entry is at this point, not an
    // entry looked up by invoice ID.
    group.LatestEntry.IsReversed = true;
    group.Add(new InvoiceEntry(@event.ID, @event.Invoice, @event.Timestamp) { IsReversion = true });
    Invoices.Add(@event.ID, orderID);
  }

  private void On(InvoicePrinted @event)
  {
    var group = Dict[Invoices[@event.ID]];
    // The group flag is set even when the entry lookup below returns null.
    group.IsPrinted = true;
    var entry = group[@event.ID];
    if (entry != null)
      entry.IsPrinted = true;
  }


  public class InvoiceGroup
  {

    public AggregateID<Order.Order> OrderID { get; }

    public IEnumerable<InvoiceEntry> Invoices => _Invoices.Values;

    public InvoiceEntry LatestEntry { get; private set; }

    public InvoiceEntry? this[AggregateID<Invoice> id] => _Invoices.GetValueOrDefault(id);

    private readonly Dictionary<AggregateID<Invoice>, InvoiceEntry> _Invoices = new();

    public int Count => _Invoices.Count;

    public bool IsPrinted { get; internal set; }

    public InvoiceGroup(AggregateID<Order.Order> orderID, InvoiceEntry invoiceItemEntry)
    {
      OrderID = orderID;
      _Add(invoiceItemEntry);
    }

    /// <summary>
    /// Newest timestamp first; entries with equal timestamps are ordered by descending invoice
    /// number.
    /// </summary>
    public IEnumerable<InvoiceEntry> OrderedInvoices => Invoices
      .OrderByDescending(o => o.Timestamp)
      .ThenByDescending(t => t.Info.Number) ?? Enumerable.Empty<InvoiceEntry>();

    internal void Add(InvoiceEntry invoiceItemEntry)
    {
      // Links each later entry to the previous latest one; the constructor bypasses this, so a
      // group's first entry has no parent.
      invoiceItemEntry.ParentID = LatestEntry.InvoiceID;
      _Add(invoiceItemEntry);
    }

    /// <summary>
    /// Tells the compiler that LatestEntry is non-null after this call, which satisfies the
    /// constructor.
    /// </summary>
    [MemberNotNull(nameof(LatestEntry))]
    private void _Add(InvoiceEntry invoiceItemEntry)
    {
      _Invoices.Add(invoiceItemEntry.InvoiceID, invoiceItemEntry);
      // Clears the previous entry's flag so only the newest entry keeps IsLatestEntry set.
      if (LatestEntry != null)
        LatestEntry.IsLatestEntry = false;
      LatestEntry = invoiceItemEntry;
      LatestEntry.IsLatestEntry = true;
    }

  }

  public class InvoiceEntry
  {

    public AggregateID<Invoice> InvoiceID { get; }

    public InvoiceInfo Info { get; }

    public DateTimeOffset Timestamp { get; }

    /// <summary>
    /// Recomputed from Info on every access rather than stored.
    /// </summary>
    public PriceInfo TotalAmount => Info.GetAmount();

    public AggregateID<Invoice>? ParentID { get; internal set; }

    public bool IsReversed { get; internal set; }

    public bool IsReversion { get; internal set; }

    public bool IsLatestEntry { get; internal set; }

    public bool IsPrinted { get; internal set; }


    public InvoiceEntry(AggregateID<Invoice> id, InvoiceInfo info, DateTimeOffset timestamp)
    {
      InvoiceID = id;
      Info      = info;
      Timestamp = timestamp;
    }

  }

}
