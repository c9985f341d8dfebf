/*
 * Holds a catalog's name and validity window, checking only that the name is present.
 */
using System;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductCatalog;

public record ProductCatalogInfo(string Name, DateOnly Begin, DateOnly End) : IInfo
{
	public void AssertValidInfo<T>(AggregateID<T> id)
	{
		ValidationHelper.AssertNotNullOrEmpty(Name, id);
	}
}
