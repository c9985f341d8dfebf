/*
 * Drives a product grid through the event store with commands and checks which events are stored
 * and which commands are refused. Each test gets a fresh store with a grid of 3 rows and 4 columns
 * already open, so X runs 0 to 3 and Y runs 0 to 2. Tiles are placed with a position and a width
 * and height. Refusals surface as ProductQuickSelectException, whose message is compared with a
 * TError text.
 */
using ALBELOR.ContextComponents.Shop.BC.ProductCatalog;
using ALBELOR.ContextComponents.Shop.BC.ProductGrid;
using ALBELOR.ContextComponents.Shop.BC.ProductGrid.Command;
using ALBELOR.ContextComponents.Shop.BC.ProductGrid.Event;
using ALBELOR.ContextComponents.UserManagement.BC;
using ALBELOR.ES;
using Xunit;

namespace Shop.BC.Tests;

public class ProductGridTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts with its own store and grid.
    /// </summary>
    readonly EventStore Store = Shop.Start();
    readonly AggregateID<ProductGrid> Grid = AggregateID<ProductGrid>.Create();
    /// <summary>
    /// Shared by all tests and never registered as a product in the store; tiles only carry this
    /// ID.
    /// </summary>
    static readonly AggregateID<Product> Beer = AggregateID<Product>.Create();

    public ProductGridTests() => Store.Send(new OpenProductGrid(Grid, new GridInfo(3, 4, "Bar"))); // 3 rows, 4 columns

    AggregateID<Tile> AddTile(int x, int y, int width = 1, int height = 1)
    {
        var id = AggregateID<Tile>.Create();
        Store.Send(new AddTileProduct(Grid, id, new TileInfo(x, y, width, height), Beer));
        return id;
    }

    /// <summary>
    /// Runs the command, expects it to be refused, and returns the exception message for comparison
    /// with a TError constant.
    /// </summary>
    string Refused(IAggregateCommand command) => Assert.Throws<ProductQuickSelectException>(() => Store.Send(command)).Message;

    [Fact]
    public void GridEditsAreStoredAndAMoveOntoAnotherTileIsRefused()
    {
        var drinks = AggregateID<ProductGrid>.Create();
        Store.Send(new OpenProductGrid(drinks, new GridInfo(2, 2, "Drinks")));
        var beer = AddTile(0, 0, 2);
        Store.Send(new ChangeTileProduct(Grid, beer, new TileInfo(0, 0, 1, 1), Beer));
        var link = AggregateID<Tile>.Create();
        Store.Send(new AddTileGrid(Grid, drinks, link, new TileInfo(1, 0, 1, 1)));
        // The link tile now spans columns 1 and 2 of row 0.
        Store.Send(new ChangeTileGrid(Grid, drinks, link, new TileInfo(1, 0, 2, 1)));
        // Beer is 1×1 at column 0, so moving it to column 2 lands on the widened link tile.
        Assert.Equal(TError.ItemCannotBeAddedToAlreadyOccupiedSpot, Refused(new MoveTile(Grid, beer, 2, 0)));
        // Column 3, row 2 is the last cell of the grid, which is free.
        Store.Send(new MoveTile(Grid, beer, 3, 2));
        Store.Send(new RemoveTile(Grid, link));
        Store.Send(new SetMainGrid(Grid));
        Store.Send(new ChangeProductGrid(Grid, new GridInfo(4, 4, "Bar")));
        Store.Send(new RemoveProductGrid(Grid));

        // Events of the second grid are filtered out by ID. The refused move stored nothing, which
        // is why the single TileMoved sits at index 5.
        var events = Store.Events.OfType<AggregateEvent<ProductGrid>>().Where(e => e.ID == Grid).ToList();
        Assert.Equal(new[] { typeof(ProductGridOpened), typeof(TileProductAdded), typeof(TileProductChanged), typeof(TileGridAdded),
            typeof(TileGridChanged), typeof(TileMoved), typeof(TileRemoved), typeof(MainGridSet), typeof(ProductGridChanged),
            typeof(ProductGridRemoved) }, events.Select(e => e.GetType()));
        var moved = (TileMoved)events[5];
        Assert.Equal((beer, 3, 2), (moved.TileID, moved.NewXPos, moved.NewYPos));
    }

    [Fact]
    public void TileOutOfBoundsOrOnAnOccupiedSpotIsRefused()
    {
        AddTile(0, 0, 2, 2);

        // A 2-wide tile at column 3 would reach column 4, one past the last column.
        Assert.Equal(TError.XCoordinateIsOutOfBounds, Refused(new AddTileProduct(Grid, default, new TileInfo(3, 0, 2, 1), Beer)));
        Assert.Equal(TError.XCoordinateIsOutOfBounds, Refused(new AddTileProduct(Grid, default, new TileInfo(-1, 0, 1, 1), Beer)));
        // A 2-high tile at row 2 would reach row 3, past the last row.
        Assert.Equal(TError.YCoordinateIsOutOfBounds, Refused(new AddTileProduct(Grid, default, new TileInfo(2, 2, 1, 2), Beer)));
        // The 2×2 tile from (0,0) covers (1,1).
        Assert.Equal(TError.ItemCannotBeAddedToAlreadyOccupiedSpot, Refused(new AddTileProduct(Grid, default, new TileInfo(1, 1, 2, 1), Beer)));
        // Only the opening and the one accepted tile are stored; refused commands add no events.
        Assert.Equal(2, Store.Events.Count);
    }

    [Fact]
    public void GridCannotBeMadeSmallerNorLinkToItself()
    {
        // Going from 4 columns to 3 is refused. Adding rows, as the first test does with 4×4, is
        // accepted.
        Assert.Equal(TError.ColumnCountCannotBeMadeSmaller, Refused(new ChangeProductGrid(Grid, new GridInfo(3, 3, "Bar"))));
        Assert.Equal(TError.RowCountCannotBeMadeSmaller, Refused(new ChangeProductGrid(Grid, new GridInfo(2, 4, "Bar"))));
        Assert.Equal(TError.GridCannotLinkToItself, Refused(new AddTileGrid(Grid, Grid, AggregateID<Tile>.Create(), new TileInfo(0, 0, 1, 1))));
    }

    [Fact]
    public void RemovedGridRefusesCommandsAndUnknownGridToo()
    {
        Store.Send(new RemoveProductGrid(Grid));

        Assert.Equal(TError.ProductGridAlreadyRemoved, Refused(new SetMainGrid(Grid)));
        // The removed ID still counts as created, so it cannot be reopened.
        Assert.Equal(TError.ProductGridAlreadyCreated, Refused(new OpenProductGrid(Grid, new GridInfo(3, 4, "Bar"))));
        Assert.Equal(TError.ProductGridDoesNotExist, Refused(new SetMainGrid(AggregateID<ProductGrid>.Create())));
    }

    [Fact]
    public void MovedTileKeepsItsSizeAndMayOverlapItsOldSpot()
    {
        var wide = AddTile(0, 0, 2);

        // The tile spans columns 1 and 2 after the move, overlapping its own former cell 1.
        Store.Send(new MoveTile(Grid, wide, 1, 0));
        // Its width of 2 is kept, so column 3 would run past the grid.
        Assert.Equal(TError.XCoordinateIsOutOfBounds, Refused(new MoveTile(Grid, wide, 3, 0)));
        AddTile(0, 0); // the old spot is free again
        Assert.Equal(TError.ItemCannotBeAddedToAlreadyOccupiedSpot, Refused(new AddTileProduct(Grid, default, new TileInfo(2, 0, 1, 1), Beer)));
    }
}
