/*
 * Keeps the totemLocked flag on the tile under this object: the flag is set at Start, and each
 * frame it moves from the old tile to the current one. teleportTo clears the flag on the old and
 * current tiles, and the next Update sets it again on whatever tile the object then occupies.
 */
using System;
using UnityEngine;

[Serializable]
public class TotemDynamicCollision : MonoBehaviour
{
    private Tile mPreviousTile;

    #region Methods

    public virtual void Start()
    {
        mPreviousTile =
            TileUtil.tileFromPosition(
                gameObject.transform.position
            );
        mPreviousTile.totemLocked = true;
    }

    public virtual void Update()
    {
        Tile newTile = TileUtil.tileFromPosition(
            gameObject.transform.position
        );
        newTile.totemLocked = true;
        if ((Tile) mPreviousTile != newTile)
        {
            mPreviousTile.totemLocked = false;
            newTile.totemLocked = true;
            mPreviousTile = newTile;
        }
    }

    public virtual void teleportTo(Transform destination)
    {
        mPreviousTile.totemLocked = false;
        Tile newTile =
            TileUtil.tileFromPosition(gameObject.transform.position);
        newTile.totemLocked = false;
    }

    #endregion
}
