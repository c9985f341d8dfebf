/*
 * Command removing the product grid named by ID; it carries no other data and passes a null
 * BasePermission.
 */
using System.ComponentModel.DataAnnotations;
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

public record RemoveProductGrid(AggregateID<BC.ProductGrid.ProductGrid> ID) : AggregateCommand<BC.ProductGrid.ProductGrid>(ID, (BasePermission)null);
