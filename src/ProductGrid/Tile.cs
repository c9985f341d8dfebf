/*
 * Immutable tile placement: an id plus TileInfo, which ProductGrid asks whether a given cell is
 * covered.
 */
using System.Linq;
using ALBELOR.ES;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid;

public class Tile
{
    public AggregateID<Tile> ID { get; }
    public TileInfo Info { get; }
    
    public Tile(AggregateID<Tile> id, TileInfo info)
    {
        ID = id;
        Info = info;
    }
    
    /// <summary>
    /// Enumerates every covered cell. A 3x2 tile at (1,0) answers true for x 1 to 3 and y 0 to 1,
    /// and a zero width or height covers nothing.
    /// </summary>
    public bool DoesOccupyCoordinate(int x, int y) =>
        Enumerable.Range(Info.YPos, Info.Height)
            .SelectMany(cellY => Enumerable.Range(Info.XPos, Info.Width).Select(cellX => (cellX, cellY)))
            .Any(p => p.cellX == x && p.cellY == y);
}
