// The host's part: builds the scenes in code with the objects, tags, layers and field values the
// editor's scenes would hold. Missing art is a blank placeholder. Tests build the same scenes.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>A TileMap-tagged board of width x height passable tiles, 2 units apart on the ground plane.</summary>
    public static TileMap Board(int width, int height)
    {
        var map = new GameObject("TileMap") { tag = TileMapConstants.TILE_MAP_TAG }.AddComponent<TileMap>();
        map.recreateTileList(width, height);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++) {
                var go = new GameObject("Tile_" + x + "_" + y);
                go.transform.SetParent(map.transform);
                go.transform.position = new Vector3(x * TileMapConstants.TILE_SIZE, 0, y * TileMapConstants.TILE_SIZE);
                go.AddComponent<MeshRenderer>();
                go.AddComponent<BoxCollider>().size = new Vector3(TileMapConstants.TILE_SIZE, 0.2f, TileMapConstants.TILE_SIZE);
                var tile = go.AddComponent<Tile>();
                tile.locationX = (uint)x;
                tile.locationY = (uint)y;
                tile.tileCost = Tile.MIN_COST;
                map.tileList[x + y * width] = tile;
            }
        return map;
    }

    public static Tile At(this TileMap map, int x, int y) => map.getTileAt((uint)x, (uint)y);
}
