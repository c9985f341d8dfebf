/*
 * Command making the product grid named by ID the main grid; it passes a null BasePermission to
 * AggregateCommand.
 */
using System.ComponentModel.DataAnnotations;
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

public record SetMainGrid(AggregateID<BC.ProductGrid.ProductGrid> ID) : AggregateCommand<BC.ProductGrid.ProductGrid>(ID, (BasePermission)null);
