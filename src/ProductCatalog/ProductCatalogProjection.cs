/*
 * Builds a queryable read model of catalogs and their products from the events the ProductCatalog
 * aggregate emits. Dict maps each catalog ID to a ProductCatalogEntry, which maps product IDs to
 * ProductEntry objects that keep a reference back to their catalog. The On handlers change these
 * entries in place. The static IsValid decides from a disabled flag and a begin/end window whether
 * a catalog or product is usable on a date, and a product counts as valid only when its catalog
 * passes too.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Event;
using ALBELOR.ES;
using ALBELOR.MQ;
using ALBELOR.Sys;

namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog;

public class ProductCatalogProjection : Projection<ProductCatalogProjection>, IEnumerable<ProductCatalogProjection.ProductCatalogEntry>
{
	private readonly Dictionary<AggregateID<ProductCatalog>, ProductCatalogEntry> Dict = new Dictionary<AggregateID<ProductCatalog>, ProductCatalogEntry>();
	
	private static bool IsValid(bool isDisabled, DateOnly? begin, DateOnly? end, bool isProduct, [NotNullWhen(false)] out ProductInvalidReason? invalidReason) => IsValid(isDisabled, begin, end, isProduct, null, out invalidReason);
	/// <summary>
	/// Checks run in the order disabled, not yet begun, ended, so a disabled item reports disabled
	/// even when it is also outside its window. A null begin or end makes the lifted comparison
	/// false and leaves that side open. Both ends are inclusive: a date equal to End still passes
	/// because end &lt; date is false.
	/// </summary>
	private static bool IsValid(bool isDisabled, DateOnly? begin, DateOnly? end, bool isProduct, DateOnly? dateToCheck, [NotNullWhen(false)] out ProductInvalidReason? invalidReason)
	{
		invalidReason = null;
		var date = dateToCheck ?? Time.Today;
		if (isDisabled)
			invalidReason = isProduct ? ProductInvalidReason.ProductDisabled : ProductInvalidReason.ProductCatalogDisabled;
		else if (begin > date)
			invalidReason = isProduct ? ProductInvalidReason.ProductNotYetValid : ProductInvalidReason.ProductCatalogNotYetValid;
		else if (end < date)
			invalidReason = isProduct ? ProductInvalidReason.ProductNoLongerValid : ProductInvalidReason.ProductCatalogNoLongerValid;
		return invalidReason == null;
	}
	
	public ProductCatalogEntry? this[AggregateID<ProductCatalog> id] => Dict.GetValueOrDefault(id);
	/// <summary>
	/// Scans the products of every catalog and returns the first one with a matching ID, or null.
	/// </summary>
	public ProductEntry? this[AggregateID<Product> id] => Dict.Values.SelectMany(c => c.Products.Values).FirstOrDefault(p => p.ProductID == id);
	
	IEnumerator<ProductCatalogEntry> IEnumerable<ProductCatalogEntry>.GetEnumerator() => Dict.Values.GetEnumerator();
	IEnumerator IEnumerable.GetEnumerator() => Dict.Values.GetEnumerator();
	public int Count => Dict.Count;
	public IEnumerable<ProductEntry> GetAllProducts() => Dict.Values.SelectMany(c => c.Products.Values);
	/// <summary>
	/// Catalogs invalid on the date are dropped before their products are looked at, and each
	/// remaining product is then checked again together with its catalog.
	/// </summary>
	public IEnumerable<ProductEntry> GetAllValidProducts(DateOnly date) => Dict.Values.Where(c => c.IsValid(date, out var _)).SelectMany(c => c.Products.Values).Where(p => p.IsValid(date, out var _));
	
	
	private void On(ProductCatalogAdded @event)
	{
		// Dict.Add throws if a catalog ID arrives twice; the handlers below use the indexer, which
		// throws KeyNotFoundException for an unknown catalog or product ID.
		Dict.Add(@event.ID, new ProductCatalogEntry(@event.ID, @event.Info));
	}
	
	private void On(ProductCatalogChanged @event)
	{
		Dict[@event.ID].Info = @event.Info;
	}
	
	private void On(ProductCatalogDisabled @event)
	{
		Dict[@event.ID].IsDisabled = true;
	}
	
	private void On(ProductCatalogEnabled @event)
	{
		Dict[@event.ID].IsDisabled = false;
	}
	
	private void On(ProductAdded @event)
	{
		var productCatalog = Dict[@event.ID];
		productCatalog.Products.Add(@event.ProductID, new ProductEntry(@event.ProductID, productCatalog, @event.Product));
	}
	
	private void On(ProductChanged @event)
	{
		Dict[@event.ID].Products[@event.ProductID].Product = @event.Product;
	}
	
	private void On(ProductDisabled @event)
	{
		Dict[@event.ID].Products[@event.ProductID].IsDisabled = true;
	}
	
	private void On(ProductEnabled @event)
	{
		Dict[@event.ID].Products[@event.ProductID].IsDisabled = false;
	}
	
	public class ProductCatalogEntry
	{
		public AggregateID<ProductCatalog> ProductCatalogID { get; }
		public ProductCatalogInfo Info { get; internal set; }
		public Dictionary<AggregateID<Product>, ProductEntry> Products { get; } = new Dictionary<AggregateID<Product>, ProductEntry>();
		public ProductEntry? this[AggregateID<Product> id] => Products.GetValueOrDefault(id);
		public bool IsDisabled { get; internal set; }
		public ProductCatalogEntry(AggregateID<ProductCatalog> id, ProductCatalogInfo info)
		{
			ProductCatalogID = id;
			Info = info;
		}
		
		public bool IsValid([NotNullWhen(false)] out ProductInvalidReason? invalidReason) => ProductCatalogProjection.IsValid(IsDisabled, Info.Begin, Info.End, false, out invalidReason);
		public bool IsValid(DateOnly dateToCheck, [NotNullWhen(false)] out ProductInvalidReason? invalidReason) => ProductCatalogProjection.IsValid(IsDisabled, Info.Begin, Info.End, false, dateToCheck, out invalidReason);
	}
	
	public class ProductEntry
	{
		public AggregateID<Product> ProductID { get; }
		public ProductCatalogEntry ProductCatalog { get; }
		public Product Product { get; internal set; }
		public bool IsDisabled { get; internal set; }
		/// <summary>
		/// Falls back to the default ID when the catalog reference is null.
		/// </summary>
		public AggregateID<ProductCatalog> ProductCatalogID => ProductCatalog?.ProductCatalogID ?? default;

		public ProductEntry(AggregateID<Product> productID, ProductCatalogEntry productCatalog, Product product)
		{
			ProductID = productID;
			ProductCatalog = productCatalog;
			Product = product;
		}
		
		/// <summary>
		/// Because &amp;&amp; short-circuits, the product's own reason is reported when the product
		/// fails; only when it passes is the catalog checked, and the catalog's result then
		/// replaces invalidReason.
		/// </summary>
		public bool IsValid([NotNullWhen(false)] out ProductInvalidReason? invalidReason) => ProductCatalogProjection.IsValid(IsDisabled, Product.ProductInfo?.Begin, Product.ProductInfo?.End, true, out invalidReason) && ProductCatalog.IsValid(out invalidReason);
		public bool IsValid(DateOnly dateToCheck, [NotNullWhen(false)] out ProductInvalidReason? invalidReason) => ProductCatalogProjection.IsValid(IsDisabled, Product.ProductInfo?.Begin, Product.ProductInfo?.End, true, dateToCheck, out invalidReason) && ProductCatalog.IsValid(dateToCheck, out invalidReason);
		public bool MatchesQuery(string queries)
		{
			// The title's string form is trimmed and lower-cased once, so each keyword comparison
			// ignores case.
			var productName = Product.ProductInfo?.Title?.ToString().Trim().ToLower();
			queries = queries?.Trim();
			// An empty or null query matches any product that has a title.
			if(string.IsNullOrEmpty(queries))
				return productName != null;
			// Every space-separated keyword must occur in the title: a title of Red Wine Glass
			// matches the query wine red but not wine blue. Empty pieces from double spaces always
			// match.
			var keywords = queries.Split(' ');
			foreach(var keyword in keywords)
			{
				if(productName?.Contains(keyword.ToLower()) != true)
					return false;
			}
			return true;
		}
	}
}
