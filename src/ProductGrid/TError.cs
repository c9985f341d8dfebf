/*
 * Holds the product grid's error messages as compile-time constants, one for each rule a grid
 * command can break.
 */
namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid;

/// <summary>
/// Messages of the product grid's ProductQuickSelectExceptions.
/// </summary>
public static class TError
{
    public const string ProductGridAlreadyCreated = "The product grid has already been created.";
    public const string ProductGridDoesNotExist = "The product grid does not exist.";
    public const string ProductGridAlreadyRemoved = "The product grid has already been removed.";
    /// <summary>
    /// A grid may gain columns or rows but never lose them.
    /// </summary>
    public const string ColumnCountCannotBeMadeSmaller = "The column count of a product grid cannot be made smaller.";
    public const string RowCountCannotBeMadeSmaller = "The row count of a product grid cannot be made smaller.";
    public const string GridCannotLinkToItself = "A product grid cannot link to itself.";
    /// <summary>
    /// Coordinates must fall inside the grid's current column and row counts.
    /// </summary>
    public const string XCoordinateIsOutOfBounds = "The x coordinate is out of the grid's bounds.";
    public const string YCoordinateIsOutOfBounds = "The y coordinate is out of the grid's bounds.";
    /// <summary>
    /// Two items cannot share one grid spot.
    /// </summary>
    public const string ItemCannotBeAddedToAlreadyOccupiedSpot = "The item cannot be added to an already occupied spot.";
}
