/*
 * Event-sourced aggregate for a grid of rectangular tiles. Each On handler checks a command
 * against the current state and yields at most one event, throwing ProductQuickSelectException
 * when a rule is broken. Apply folds events into the state that those checks read. Every handler
 * except opening first requires the grid to be open and not removed. The handlers that place a
 * tile also require the tile to lie inside the grid and not overlap any other tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;
using ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;
using ALBELOR.ES;
using ALBELOR.MQ;

namespace ALBELOR.ContextComponents.Shop.BC.ProductGrid;

public class ProductGrid : AggregateRoot<ProductGrid>
{
    /// <summary>
    /// IsRemoved is never cleared, so a removed grid rejects every later command. Reopening fails
    /// too, because IsExisting is still true.
    /// </summary>
    private bool IsExisting;
    private bool IsRemoved;
    /// <summary>
    /// RowCount and ColumnCount come from GridInfo Height and Width, and they set the bounds that
    /// IsPlaceValid enforces.
    /// </summary>
    private int RowCount;
    private int ColumnCount;
    
    /// <summary>
    /// Keyed by tile id. Dictionary.Add in Apply throws ArgumentException if the id is already
    /// present.
    /// </summary>
    private readonly Dictionary<AggregateID<Tile>, Tile> Tiles = new();

    /// <summary>
    /// Handlers are iterators, so their checks and exceptions run only when the caller enumerates
    /// the result.
    /// </summary>
    private IEnumerable<IInfrastructureEvent> On(OpenProductGrid cmd)
    {
        if (IsExisting) throw ProductQuickSelectException.Create(cmd.ID, TError.ProductGridAlreadyCreated);
        yield return new ProductGridOpened(cmd.ID, cmd.GridInfo);
    }
    
    private IEnumerable<IInfrastructureEvent> On(ChangeProductGrid cmd)
    {
        // IsProductGridValid throws rather than returning false, so reaching the next line means
        // the grid is open and not removed.
        if (!IsProductGridValid(cmd.ID)) yield break;
        // The grid can only keep its size or grow, whatever the tiles occupy. With 4 columns, a
        // Width of 3 throws, while 4 or 6 passes.
        if (ColumnCount > cmd.GridInfo.Width)
            throw ProductQuickSelectException.Create(cmd.ID, TError.ColumnCountCannotBeMadeSmaller);
        if (RowCount > cmd.GridInfo.Height)
            throw ProductQuickSelectException.Create(cmd.ID, TError.RowCountCannotBeMadeSmaller);
        yield return new ProductGridChanged(cmd.ID, cmd.GridInfo);
    }

    private IEnumerable<IInfrastructureEvent> On(RemoveProductGrid cmd)
    {
        if (!IsProductGridValid(cmd.ID)) yield break;
        yield return new ProductGridRemoved(cmd.ID);
    }

    /// <summary>
    /// Apply ignores MainGridSet, so this command changes no state inside the aggregate.
    /// </summary>
    private IEnumerable<IInfrastructureEvent> On(SetMainGrid cmd)
    {
        if (!IsProductGridValid(cmd.ID)) yield break;
        yield return new MainGridSet(cmd.ID);
    }
    
    private IEnumerable<IInfrastructureEvent> On(AddTileProduct cmd)
    {
        if (!IsProductGridValid(cmd.ID)) yield break;
        // No own tile id is passed, so every existing tile counts as an obstacle.
        if (!IsPlaceValid(cmd.ID, cmd.TileInfo)) yield break;
        yield return new TileProductAdded(cmd.ID, cmd.TileID, cmd.TileInfo, cmd.ProductID);
    }
    
    private IEnumerable<IInfrastructureEvent> On(ChangeTileProduct cmd)
    {
        if (!IsProductGridValid(cmd.ID)) yield break;
        // Passing TileID leaves this tile's current cells out of the overlap check, so it can be
        // resized or shifted over its old area.
        if (!IsPlaceValid(cmd.ID, cmd.TileInfo, cmd.TileID)) yield break;
        yield return new TileProductChanged(cmd.ID, cmd.TileID, cmd.TileInfo, cmd.ProductID);
    }
    
    private IEnumerable<IInfrastructureEvent> On(AddTileGrid cmd)
    {
        if (!IsProductGridValid(cmd.ID)) yield break;
        if (!IsPlaceValid(cmd.ID, cmd.TileInfo)) yield break;
        // This check runs after the placement check, so an out-of-bounds or overlap error is
        // reported before a self-link.
        if (cmd.AddedGridID == cmd.ID)
            throw ProductQuickSelectException.Create(cmd.ID, TError.GridCannotLinkToItself);
        yield return new TileGridAdded(
            cmd.ID,
            cmd.AddedGridID,
            cmd.TileID,
            cmd.TileInfo);
    }
    
    /// <summary>
    /// The linked grid id gets the self-link check made on add.
    /// </summary>
    private IEnumerable<IInfrastructureEvent> On(ChangeTileGrid cmd)
    {
        if (!IsProductGridValid(cmd.ID)) yield break;
        if (!IsPlaceValid(cmd.ID, cmd.TileInfo, cmd.TileID)) yield break;
        if (cmd.AddedGridID == cmd.ID)
            throw ProductQuickSelectException.Create(cmd.ID, TError.GridCannotLinkToItself);
        yield return new TileGridChanged(
            cmd.ID,
            cmd.AddedGridID,
            cmd.TileID,
            cmd.TileInfo);
    }
    
    private IEnumerable<IInfrastructureEvent> On(MoveTile cmd)
    {
        if (!IsProductGridValid(cmd.ID)) yield break;
        // The Tiles indexer throws KeyNotFoundException for an unknown tile. The tile keeps its
        // size and only its position is replaced.
        if (!IsPlaceValid(cmd.ID, Tiles[cmd.TileID].Info.WithPos(cmd.NewXPos, cmd.NewYPos), cmd.TileID)) yield break;
        yield return new TileMoved(
            cmd.ID,
            cmd.TileID,
            cmd.NewXPos,
            cmd.NewYPos);
    }
    
    private IEnumerable<IInfrastructureEvent> On(RemoveTile cmd)
    {
        // Nothing checks that the tile exists. Dictionary.Remove in Apply returns false for an
        // unknown id without throwing.
        if (!IsProductGridValid(cmd.ID)) yield break;
        yield return new TileRemoved(
            cmd.ID,
            cmd.TileID);
    }

    /// <summary>
    /// Apply does no validation, and any event type without a case here is ignored.
    /// </summary>
    public override void Apply(IEvent @event)
    {
        switch (@event)
        {
            case ProductGridOpened e:
                IsExisting = true;
                ID = e.ID;
                RowCount = e.GridInfo.Height;
                ColumnCount = e.GridInfo.Width;
                break;
            case ProductGridChanged e:
                RowCount = e.GridInfo.Height;
                ColumnCount = e.GridInfo.Width;
                break;
            case ProductGridRemoved:
                IsRemoved = true;
                break;
            case MainGridSet:
                break;
            case TileProductAdded e:
                // Only the id and TileInfo are kept, so product tiles and grid-link tiles are
                // treated the same for placement.
                Tiles.Add(e.TileID, new Tile(e.TileID, e.TileInfo));
                break;
            case TileGridAdded e:
                Tiles.Add(e.TileID, new Tile(e.TileID, e.TileInfo));
                break;
            case TileProductChanged e:
                // Indexer assignment replaces the tile, or adds it if the id is absent.
                Tiles[e.TileID] = new Tile(e.TileID, e.TileInfo);
                break;
            case TileGridChanged e:
                Tiles[e.TileID] = new Tile(e.TileID, e.TileInfo);
                break;
            case TileMoved e:
                // Tile is immutable, so a move builds a new Tile from the old size at the new
                // position.
                Tiles[e.TileID] = new Tile(
                    e.TileID,
                    Tiles[e.TileID].Info.WithPos(
                    e.NewXPos,
                        e.NewYPos
                    ));
                break;
            case TileRemoved e:
                Tiles.Remove(e.TileID);
                break;
        }
    }

    /// <summary>
    /// Returns true or throws. A grid that was never opened is reported before a removed one.
    /// </summary>
    private bool IsProductGridValid(AggregateID<ProductGrid> id)
    {
        if (!IsExisting) throw ProductQuickSelectException.Create(id, TError.ProductGridDoesNotExist);
        if (IsRemoved) throw ProductQuickSelectException.Create(id, TError.ProductGridAlreadyRemoved);
        return true;
    }

    /// <summary>
    /// ownID names the tile being changed or moved, so its own cells are not counted as occupied.
    /// Adds leave it at the default.
    /// </summary>
    private bool IsPlaceValid(AggregateID<ProductGrid> id, TileInfo tileInfo, AggregateID<Tile> ownID = default)
    {
        // The right edge is exclusive. With 5 columns, XPos 3 and Width 2 ends at 5 and passes,
        // but Width 3 ends at 6 and throws.
        if (tileInfo.XPos < 0 || tileInfo.XPos + tileInfo.Width > ColumnCount)
            throw ProductQuickSelectException.Create(id, TError.XCoordinateIsOutOfBounds);
        if (tileInfo.YPos < 0 || tileInfo.YPos + tileInfo.Height > RowCount)
            throw ProductQuickSelectException.Create(id, TError.YCoordinateIsOutOfBounds);
        // Tests every cell of the candidate rectangle against every other tile. A 2x2 tile at
        // (1,1) checks (1,1), (2,1), (1,2) and (2,2). A Width or Height of 0 yields no cells and
        // passes, while a negative one makes Enumerable.Range throw ArgumentOutOfRangeException.
        var isOccupied = Enumerable
            .Range(tileInfo.YPos, tileInfo.Height)
            .SelectMany(y => Enumerable.Range(tileInfo.XPos, tileInfo.Width).Select(x => (x, y)))
            .Where(p => Tiles.Values.Where(tile => tile.ID != ownID).Any(tile => tile.DoesOccupyCoordinate(p.x, p.y)))
            .Any();
        if(isOccupied) throw ProductQuickSelectException.Create(id, TError.ItemCannotBeAddedToAlreadyOccupiedSpot);
        return true;
    }
}
