/*
 * Moves a transform tile by tile, pulling each next tile from a supplied callback and stepping
 * toward it each frame at a fixed speed. getNextTile filters pulled tiles by passability, lock
 * state and adjacency, and turns the transform toward an accepted tile; a rejected tile ends the
 * walk. The two-argument constructor marks the tween as a non-character at default speed, which
 * changes how totem-locked tiles are treated.
 */
using System;

[Serializable]
public class MovementTween
{
	public bool isTotem;

	public bool force;

	private readonly UnityEngine.Transform mTarget;

	private readonly Func<Tile> mNextTileHandler;

	private readonly float mMovementSpeed;

	private Tile mNextTile;

	private bool mIsCharacter = true;

	public MovementTween(UnityEngine.Transform target, Func<Tile> nextTileHandler)
	{
		this.mTarget = target;
		this.mNextTileHandler = nextTileHandler;
		this.mMovementSpeed = Constants.MOVEMENT_SPEED;
		this.mIsCharacter = false;
	}

	public MovementTween(UnityEngine.Transform target, Func<Tile> nextTileHandler, float movementSpeed)
	{
		this.mTarget = target;
		this.mNextTileHandler = nextTileHandler;
		this.mMovementSpeed = movementSpeed;
	}

	public virtual bool update()
	{
		bool result = false;
		if (!this.mNextTile)
		{
			this.mNextTile = this.getNextTile();
		}
		if (this.mNextTile)
		{
			// The result of moveTowards replaces the target, so a null return makes the next
			// update pull a new tile.
			this.mNextTile = MovementUtil.moveTowards(this.mTarget, this.mNextTile, UnityEngine.Time.deltaTime, this.mMovementSpeed);
		}
		else
		{
			result = true;
		}
		return result;
	}

	private Tile getNextTile()
	{
		Tile tile = this.mNextTileHandler();
		Tile result = null;
		if (tile)
		{
			Tile targetTile = TileUtil.tileFromPosition(this.mTarget.position);
			// A tile equal to the one already stood on is skipped by recursing, each call
			// consuming one more tile until a different tile or null comes back.
			if (!this.isTotem && targetTile == tile)
			{
				result = this.getNextTile();
			}
			else if (this.isTotem || (!tile.impassable && (!this.tileLocked(tile) || this.tileTotemLocked(tile)) && targetTile && targetTile.isAccessibleTile(tile)))
			{
				MovementUtil.lookToTile(this.mTarget, tile);
				result = tile;
			}
		}
		return result;
	}

	private bool tileLocked(Tile tile)
	{
		// Setting force turns lock checks off, so this returns false for any tile.
		bool result = !this.force;
		if (result)
		{
			result = tile.locked;
		}
		return result;
	}

	private bool tileTotemLocked(Tile tile)
	{
		// True only for a locked, totem-locked tile when moving a character; such tiles are
		// accepted despite the lock.
		bool result = this.tileLocked(tile);
		if (result)
		{
			result = tile.totemLocked;
		}
		if (result)
		{
			result = this.mIsCharacter;
		}
		return result;
	}

	public virtual void cleanup()
	{
		this.mNextTile = null;
	}

	public virtual bool isFinished
	{
		get
		{
			return this.mNextTile == null;
		}
	}

	public virtual Tile nextTile
	{
		get
		{
			return this.mNextTile;
		}
	}

	/// <summary>
	/// Redirects mid-step: faces the new tile and advances one frame toward it at once.
	/// </summary>
	public virtual void updateNextTile(Tile tile)
	{
		this.mNextTile = tile;
		MovementUtil.lookToTile(this.mTarget, this.mNextTile);
		this.mNextTile = MovementUtil.moveTowards(this.mTarget, this.mNextTile, UnityEngine.Time.deltaTime, this.mMovementSpeed);
	}
}
