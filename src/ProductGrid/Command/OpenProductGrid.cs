/*
 * Command opening the product grid named by ID with its initial GridInfo; it passes a null
 * BasePermission to AggregateCommand.
 */
using System.ComponentModel.DataAnnotations;
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;

public record OpenProductGrid(AggregateID<BC.ProductGrid.ProductGrid> ID, GridInfo GridInfo) : AggregateCommand<BC.ProductGrid.ProductGrid>(ID, (BasePermission)null);
