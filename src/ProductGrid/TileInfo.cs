using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid;

/// <summary>
/// Position (column XPos, row YPos) and size of a tile in a grid.
/// </summary>
public record TileInfo(int XPos, int YPos, int Width, int Height) : ITransferObject
{
    /// <summary>
    /// The same tile at another position; its size is kept.
    /// </summary>
    public TileInfo WithPos(int xPos, int yPos) => this with { XPos = xPos, YPos = yPos };
}
