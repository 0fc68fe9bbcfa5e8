/*
 * Keeps the per-cell state of a grid map: a path cost, a mask of open directions, and a list of
 * dynamic objects currently standing on the tile. Enter and Exit update that list and notify the
 * tile's own components through SendMessage only when occupancy flips between empty and occupied.
 * Cost, type, mask and lock setters all recolor the renderer, so the color always reflects the
 * latest state. MaskValidator answers neighbor queries by comparing grid locations and testing the
 * direction bit for that side.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Tile : MonoBehaviour {
	public const int TILE_TYPE_EMPTY = 0;
	public const int TILE_TYPE_GRASS = 1;
	public const int TILE_TYPE_ROCK = 2;
	public const int TILE_TYPE_WOOD = 3;
	public const int TILE_TYPE_SAND = 4;

	public enum TileType { EMPTY = TILE_TYPE_EMPTY, GRASS = TILE_TYPE_GRASS, ROCK = TILE_TYPE_ROCK, WOOD = TILE_TYPE_WOOD, SAND = TILE_TYPE_SAND }

	/// <summary>
	/// A cost equal to or above this value makes the tile impassable, and Start hides impassable
	/// tiles that have no children.
	/// </summary>
	public const uint BLOCKED_TILE = 255;
	public const uint MIN_COST = 0;
	/// <summary>
	/// Direction bits are combined into one mask; all four together give 15, which the color code
	/// treats as fully open.
	/// </summary>
	public const byte RIGHT_TILE = 1;
	public const byte BOTTOM_TILE = 2;
	public const byte LEFT_TILE = 4;
	public const byte TOP_TILE = 8;

	private List<DynamicCollision> dynamics = new List<DynamicCollision>();
	private bool mIsDynamicTotemCollision = false;

	[HideInInspector]
	[SerializeField]
	int mTileCost = (int)BLOCKED_TILE;

	[SerializeField, HideInInspector]
	int mLocationX;
	[SerializeField, HideInInspector]
	int mLocationY;

	[SerializeField]
	int mInitialAccessibilityMask = RIGHT_TILE | BOTTOM_TILE | LEFT_TILE | TOP_TILE;
	int mAccessibilityMask;
	string mCurrentFactory;
	bool mIsFinish;
	bool mIsBridge;

	int mTileType = TILE_TYPE_EMPTY;

	public void Awake()
	{
		// The runtime mask starts as a copy of the serialized mask, so restrictions applied during
		// play begin from the editor value.
		mAccessibilityMask = mInitialAccessibilityMask;
		updateTileColor ();
	}
    public void Start()
    {
        // deleteEmptyTile runs first, so only tiles that stay active get a collider added.
        if (!deleteEmptyTile() && gameObject.GetComponent<Collider>() == null)
			gameObject.AddComponent(typeof(BoxCollider));
    }

	bool deleteEmptyTile()
	{
		bool deleted = false;
		if (this.impassable && this.transform.childCount == 0)
		{
			this.gameObject.SetActive(false);
			deleted = true;
		}
		return deleted;
	}

	public void Enter(DynamicCollision dynamic) {
        this.dynamics.Add (dynamic);
        this.gameObject.SendMessage("OnTileEnter", dynamic,SendMessageOptions.DontRequireReceiver);
		// Only the change from zero to one occupant is reported; later arrivals are just added to
		// the list.
		if (this.dynamics.Count == 1)
			DynamicCollisionChanged ();
    }
    
    public void Exit(DynamicCollision dynamic) {
        this.dynamics.Remove(dynamic);
        this.gameObject.SendMessage("OnTileExit", dynamic,SendMessageOptions.DontRequireReceiver);
		// Remove drops a single occurrence, so a dynamic that entered twice must exit twice before
		// the tile reports itself free.
		if (this.dynamics.Count == 0)
			DynamicCollisionChanged ();
    }

    void DynamicCollisionChanged() {
        this.gameObject.SendMessage("onDynamicCollisionChanged", this.dynamics.Count > 0,SendMessageOptions.DontRequireReceiver);
        this.updateTileColor();
    }
    
    public void DynamicsSendMessage(string message) {
        foreach(DynamicCollision e in this.dynamics) {
			(e as DynamicCollision).gameObject.SendMessage(message);
        }
    }

    public void DynamicsSendMessage(string message, System.Object value) {
        foreach(DynamicCollision e in this.dynamics) {
            (e as DynamicCollision).gameObject.SendMessage(message, value);
        }
    }
    
    public void DynamicsSendMessage(string message, System.Object value, SendMessageOptions options) {
        foreach(DynamicCollision e in this.dynamics) {
            (e as DynamicCollision).gameObject.SendMessage(message, value, options);
        }
    }

	public int dynamicsCount {
		get { return this.dynamics.Count; }
	}

	public int tileType {
		get { return this.mTileType; }
		set {
			this.mTileType = value;
			this.updateTileColor();
		}
	}
	public int accessibilityMask {
		get { return this.mAccessibilityMask; }
		set {
			// Example: an initial mask of RIGHT|LEFT (5) and a new value of 15 store 5.
			this.mAccessibilityMask = value & this.mInitialAccessibilityMask;
			this.updateTileColor();
		}
	}
	public int initialAccessibilityMask {
		get { return this.mInitialAccessibilityMask; }
	}
	public bool impassable {
		get { return this.mTileCost >= BLOCKED_TILE; }
	}
	public bool passable {
		get { return this.mTileCost < BLOCKED_TILE; }
	}
	public uint tileCost {
		get { return (uint)this.mTileCost; }
		set {
			this.mTileCost = (int)value;
			this.updateTileColor();
		}
	}
	public uint locationX {
		get { return (uint)this.mLocationX; }
		set { this.mLocationX = (int)value; }
	}
	public uint locationY {
		get { return (uint)this.mLocationY; }
		set { this.mLocationY = (int)value; }
	}

	/// <summary>
	/// Only directions in the current runtime mask count as open.
	/// </summary>
	public bool isAccessibleTile(Tile tile) {
		return new MaskValidator(this, this.mAccessibilityMask).isValid(tile);
	}

	public bool isSuccessor(Tile tile) {
		// Directions still in the initial mask count even when the runtime mask has cleared them.
		return new MaskValidator(this, this.mInitialAccessibilityMask | this.mAccessibilityMask).isValid(tile);
	}

	public bool locked {
		get { return this.dynamics.Count > 0; }
	}

	public bool totemLocked {
		get { return mIsDynamicTotemCollision; }
		set { 
			// The event fires when the new value differs from either the occupancy lock or the
			// stored flag; the tile is recolored in every case.
			if(value != locked || value != mIsDynamicTotemCollision)
			{
				this.mIsDynamicTotemCollision = value;
				this.gameObject.SendMessage("onDynamicCollisionChanged", value,SendMessageOptions.DontRequireReceiver);
			}
			this.updateTileColor();
		}
	}

	public string currentFactory {
		get { return mCurrentFactory; }
		set { mCurrentFactory = value; }
	}

	public bool finishTile {
		get { return mIsFinish; }
		set { mIsFinish = value; }
	}

	public bool isBridge {
		get { return mIsBridge; }
		set { mIsBridge = value; }
	}

	public void dirtySetupAccessibilityMask(int mask)
	{
		Debug.Log (this.gameObject.name + " dirty mask setup, new mask is " + mask);
		// Only the initial mask changes here; the runtime mask keeps its old value until
		// accessibilityMask is assigned again.
		this.mInitialAccessibilityMask = mask;
		updateTileColor ();
	}

    void updateTileColor()
    {
        // Checks run in priority order: impassable is gray, no initial directions is red, a partly
        // closed runtime mask is yellow, and anything else is translucent green. -1 has all bits
        // set, so it also counts as open.
        if (this.gameObject.activeSelf == true && gameObject.renderer.enabled == true)
        {
            if (impassable)
                gameObject.renderer.material.color = new Color(0.375f, 0.375f, 0.375f);
            else if (initialAccessibilityMask == 0)
                gameObject.renderer.material.color = Color.red;
            else if (mAccessibilityMask != -1 && mAccessibilityMask != 15)
				gameObject.renderer.material.color = Color.yellow;
            else
                gameObject.renderer.material.color = new Color(0, 1, 0.1875f, 0.5f);
        }
    }
}

[System.Serializable]
internal class MaskValidator {
	int mMask;
	Tile mTargetTile;

	public MaskValidator(Tile target, int mask) {
		mMask = mask;
		mTargetTile = target;
	}

	//when validating we need to check both directios up/down
	//and also check if MASK allows validation (suppose diff 1 because is a top or bottom tile)
	bool validateMask(int diff, int expected, byte mask) {
		// An offset that doesn't match gives false; a matching offset passes only if the mask has
		// the direction bit.
		bool isValid = (diff == expected);
		if (diff == expected) {
			isValid = ((mMask & mask) != 0);
		}
		return isValid;
	}

	public virtual bool isValid (Tile tile) {
		// Subtracting the uints wraps, and the cast turns the result back into a signed offset.
		// Example: x 3 minus x 4 wraps to uint.MaxValue, which casts to -1, so a left neighbor
		// gives -1.
		int xDiff = (int)(tile.locationX - mTargetTile.locationX);
		int yDiff = (int)(tile.locationY - mTargetTile.locationY);

		// Neighbors in the same row are tested first, then neighbors in the same column. Diagonal
		// or more distant tiles fail both tests.
		bool valid = (yDiff == 0);
		if (yDiff == 0) { //if same height then check both sides if one meets requirements
			valid = validateMask(xDiff, +1, Tile.RIGHT_TILE);
			if (!valid) {
				valid = validateMask(xDiff, -1, Tile.LEFT_TILE);
			}
		}
		if (!valid) {
			valid = (xDiff == 0);
			if (xDiff == 0) { //lets asume is tile is in the same x position but one row ahead or behind
				valid = validateMask(yDiff, +1, Tile.TOP_TILE);
				if (!valid) {
					valid = validateMask(yDiff, -1, Tile.BOTTOM_TILE);
				}
			}
		}
		return valid;
	}
}
