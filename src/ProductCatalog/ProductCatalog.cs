/*
 * Validates product catalog commands against the aggregate's current state and answers each
 * accepted command with one event, while Apply folds those events back into that state. Each On
 * handler checks preconditions through ValidationHelper or throws BCException before yielding.
 * Apply records existence, the enabled flag and the ordered list of product IDs, so whether a
 * command is valid depends on every earlier event having been applied in order.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ALBELOR.ES;
using ALBELOR.MQ;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Command;
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog.Event;

namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog;

public class ProductCatalog : AggregateRoot<ProductCatalog>
{
	/// <summary>
	/// Product IDs in the order their ProductAdded events were applied; ChangeProduct relies on
	/// this order for its sub-product check.
	/// </summary>
	private readonly List<AggregateID<Product>> Products = new List<AggregateID<Product>>();
	private bool IsExisting = false;
	private bool IsEnabled = false;
	
	/// <summary>
	/// Handlers are iterators, so their checks and throws run only when the returned sequence is
	/// enumerated, not when the method is called.
	/// </summary>
	private IEnumerable<IInfrastructureEvent> On(AddProductCatalog cmd)
	{
		ValidationHelper.AssertDoesNotExists(IsExisting, cmd.ID);
		cmd.Info.AssertValidInfo(cmd.ID);
		yield return new ProductCatalogAdded(cmd.ID, cmd.Info);
	}
	
	private IEnumerable<IInfrastructureEvent> On(ChangeProductCatalog cmd)
	{
		ValidationHelper.AssertExists(IsExisting, cmd.ID);
		cmd.Info.AssertValidInfo(cmd.ID);
		yield return new ProductCatalogChanged(cmd.ID, cmd.Info);
	}
	
	private IEnumerable<IInfrastructureEvent> On(DisableProductCatalog cmd)
	{
		ValidationHelper.AssertExists(IsExisting, cmd.ID);
		ValidationHelper.AssertEnabled(IsEnabled, cmd.ID);
		yield return new ProductCatalogDisabled(cmd.ID);
	}
	
	private IEnumerable<IInfrastructureEvent> On(EnableProductCatalog cmd)
	{
		ValidationHelper.AssertExists(IsExisting, cmd.ID);
		ValidationHelper.AssertNotEnabled(IsEnabled, cmd.ID);
		yield return new ProductCatalogEnabled(cmd.ID);
	}
	
	private IEnumerable<IInfrastructureEvent> On(AddProduct cmd)
	{
		ValidationHelper.AssertExists(IsExisting, cmd.ID);
		cmd.Product.AssertValidInfo(cmd.ID);
		// A product ID already recorded in this catalog is rejected, so the list never holds
		// duplicates.
		if (Products.Contains(cmd.ProductID))
			throw new BCException<ProductCatalog>("Product ID already in product catalog", cmd.ID);
		// A null SubProducts list skips this check; otherwise every listed sub-product must
		// already be in this catalog, so a new product cannot list itself.
		if (cmd.Product.ProductInfo.SubProducts != null && !cmd.Product.ProductInfo.SubProducts.All(Products.Contains))
			throw new BCException<ProductCatalog>("Product ID not in product catalog", cmd.ID);
		yield return new ProductAdded(cmd.ID, cmd.ProductID, cmd.Product);
	}
	
	private IEnumerable<IInfrastructureEvent> On(ChangeProduct cmd)
	{
		ValidationHelper.AssertExists(IsExisting, cmd.ID);
		cmd.Product.AssertValidInfo(cmd.ID);
		// For example, with Products [A, B, C], a change to B passes the sub-product check with
		// {A} but fails with {C} or {B}, because only IDs added before B are searched.
		if (!Products.Contains(cmd.ProductID))
			throw new BCException<ProductCatalog>("Product ID not in product catalog", cmd.ID);
		// As on add, sub-products must be added before the product, so no product can contain itself.
		if (cmd.Product.ProductInfo.SubProducts != null && !cmd.Product.ProductInfo.SubProducts.All(Products.TakeWhile(p => p != cmd.ProductID).Contains))
			throw new BCException<ProductCatalog>("Product ID not in product catalog", cmd.ID);
		yield return new ProductChanged(cmd.ID, cmd.ProductID, cmd.Product);
	}
	
	private IEnumerable<IInfrastructureEvent> On(DisableProduct cmd)
	{
		ValidationHelper.AssertExists(IsExisting, cmd.ID);
		if (!Products.Contains(cmd.ProductID))
			throw new BCException<ProductCatalog>("Product ID not in product catalog", cmd.ID);
		yield return new ProductDisabled(cmd.ID, cmd.ProductID);
	}
	
	private IEnumerable<IInfrastructureEvent> On(EnableProduct cmd)
	{
		ValidationHelper.AssertExists(IsExisting, cmd.ID);
		if (!Products.Contains(cmd.ProductID))
			throw new BCException<ProductCatalog>("Product ID not in product catalog", cmd.ID);
		yield return new ProductEnabled(cmd.ID, cmd.ProductID);
	}

	public override void Apply(IEvent @event)
	{
		switch (@event)
		{
			// A newly added catalog starts enabled, which is what DisableProductCatalog requires.
			case ProductCatalogAdded:
				IsExisting = true;
				IsEnabled = true;
				break;
			// Info changes, product changes and product enable or disable leave this state
			// untouched, because none of the handlers read it.
			case ProductCatalogChanged:
				break;
			case ProductCatalogDisabled:
				IsEnabled = false;
				break;
			case ProductCatalogEnabled:
				IsEnabled = true;
				break;
			case ProductAdded added:
				Products.Add(added.ProductID);
				break;
			case ProductChanged:
				break;
			case ProductDisabled:
				break;
			case ProductEnabled:
				break;
			// Any event type without a case here throws NotImplementedException.
			default:
				throw new NotImplementedException();
		}
	}
}
