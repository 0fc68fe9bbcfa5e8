/*
 * Checks the tile search on a four-by-three board: it must route around blocked tiles, give an
 * empty path once a side is closed both ways, and find a one-step route. StartSearch returns nodes
 * from the goal back and leaves out the start, so Route reverses them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
    static string Route(System.Collections.Generic.List<Node> path) =>
        string.Join(" ", path.Select(n => n.SelectedTile.locationX + "," + n.SelectedTile.locationY).Reverse());

    [Fact]
    public void SearchGoesAroundBlockedTilesAndClosedSides()
    {
        var map = Scenes.Board(4, 3);
        var search = new GameObject("Pathfinder").AddComponent<SearchPathComponent>();
        map.At(1, 0).tileCost = Tile.BLOCKED_TILE;
        map.At(1, 1).tileCost = Tile.BLOCKED_TILE;
        Assert.Equal("0,1 0,2 1,2 2,2 2,1 2,0", Route(search.StartSearch(map.At(0, 0), map.At(2, 0))));

        TileUtil.lockTransition(map.At(1, 2), map.At(2, 2), false);
        TileUtil.lockTransition(map.At(2, 2), map.At(1, 2), false);
        Assert.Empty(search.StartSearch(map.At(0, 0), map.At(2, 0)));

        TileUtil.lockTransition(map.At(1, 2), map.At(2, 2), true);
        TileUtil.lockTransition(map.At(2, 2), map.At(1, 2), true);
        map.At(2, 1).tileCost = Tile.BLOCKED_TILE;
        map.At(3, 0).tileCost = Tile.BLOCKED_TILE;
        Assert.Equal("3,1", Route(search.StartSearch(map.At(3, 2), map.At(3, 1))));
        // Tile (2,0) now has its three neighbours (1,0), (3,0) and (2,1) blocked, so no route
        // reaches it.
        Assert.Empty(search.StartSearch(map.At(0, 0), map.At(2, 0)));
    }
}
