/*
 * Tile-grid helpers: world position to tile, Manhattan distance, blocking tiles by cost, and
 * per-direction accessibility bits. They edit fields of Tile objects in place and get tiles from
 * the TileMap singleton.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TileUtil
{
    [System.NonSerialized]
    private static readonly Func<Tile, uint> BLOCK_TILE_HANDLER = blockTile;
    [System.NonSerialized]
    private static readonly Func<Tile, uint> UNBLOCK_TILE_HANDLER = unblockTile;
    [System.NonSerialized]
    private static readonly uint HALF_TILE_SIZE = (uint)(TileMapConstants.TILE_SIZE / 2);


    public TileUtil()
    {
    }


    public static Tile tileFromPosition(Vector3 position)
    {
        // Adding half a tile before dividing picks the nearest tile; with tile size 2, x 2.9 gives
        // (2.9+1)/2 = 1.95, so column 1. The world z axis maps to locationY.
        uint locationX = (uint)((position.x + TileUtil.HALF_TILE_SIZE) / TileMapConstants.TILE_SIZE);
        uint locationY = (uint)((position.z + TileUtil.HALF_TILE_SIZE) / TileMapConstants.TILE_SIZE);

        return TileMap.getSingleton().getTileAt(locationX, locationY);
    }

    public static float distanceBetween(Tile fromTile, Tile toTile)
    {
        // Casts the difference to int before taking its absolute value.
        float deltaX = Mathf.Abs((int)(fromTile.locationX - toTile.locationX));
        float deltaY = Mathf.Abs((int)(fromTile.locationY - toTile.locationY));
        // Manhattan distance, so a diagonal neighbour counts as 2.
        return deltaX + deltaY;
    }

    /// <summary>
    /// Objects without a Tile component are skipped by ArrayUtil.forEach.
    /// </summary>
    public static void setTilesBlocked(GameObject[] array, bool blocked)
    {
        Func<Tile, uint> handler = !blocked ? UNBLOCK_TILE_HANDLER : BLOCK_TILE_HANDLER;
        ArrayUtil.forEach(array, typeof(Tile), delegate(Component component) { handler((Tile)component); });
    }

    /// <summary>
    /// Applies the change from every tile in the list toward every other, so lock and unlock are
    /// symmetric within the set.
    /// </summary>
    public static void lockTransitionBetweenTiles(System.Collections.Generic.List<Tile> tileList, bool allow)
    {
        foreach (Tile t in tileList)
        {
            lockTransitionFromTile(t, tileList, allow);
        }
    }

    public static bool lockTransition(Tile from, Tile to, bool allow)
    {
        // Only successor tiles are changed; for any other pair nothing happens and false is
        // returned.
        if (from.isSuccessor(to))
        {
            if (allow)
                from.accessibilityMask |= calculateMask(from, to);
            else
                from.accessibilityMask &= ~calculateMask(from, to);

            return true;
        }
        return false;
    }

    private static void lockTransitionFromTile(Tile tile, System.Collections.Generic.List<Tile> toTileList, bool allow)
    {
        int mask = 0;
        foreach (Tile t in toTileList)
        {
            // Skips the tile itself and non-successors, then gathers all direction bits before one
            // mask update.
            if (tile != t && tile.isSuccessor(t))
            {
                mask |= calculateMask(tile, t);
            }
        }
        if (allow)
            tile.accessibilityMask |= mask;
        else
            tile.accessibilityMask &= ~mask;
    }

    /// <summary>
    /// X is compared before Y, so a pair that differs on both axes gets only the horizontal bit.
    /// Identical locations give 0.
    /// </summary>
    public static int calculateMask(Tile tile, Tile other)
    {
        int mask = 0;
        if (tile.locationX > other.locationX)
            mask = Tile.LEFT_TILE;
        else if (tile.locationX < other.locationX)
            mask = Tile.RIGHT_TILE;
        else if (tile.locationY > other.locationY)
            mask = Tile.BOTTOM_TILE;
        else if (tile.locationY < other.locationY)
            mask = Tile.TOP_TILE;
        return mask;
    }

    internal static uint blockTile(Tile tile)
    {
        return tile.tileCost = Tile.BLOCKED_TILE;
    }

    internal static uint unblockTile(Tile tile)
    {
        return tile.tileCost = Tile.MIN_COST;
    }
}
