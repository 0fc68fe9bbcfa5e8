/*
 * Stores the scene's tiles in a flat row-major array on the object tagged with the tile map tag.
 * getSingleton locates it by that tag. Location lookups are clamped into the map, so out-of-range
 * coordinates resolve to an edge tile instead of failing.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;


[System.Serializable]
public sealed class TileMap : MonoBehaviour {
	[SerializeField]
	MonoBehaviour[] mTilesList = new MonoBehaviour[TileMapConstants.TILE_MAP_WIDTH * TileMapConstants.TILE_MAP_HEIGHT];

	//========================================================================
	#region Fields
	//========================================================================
	public int tileMapWidth = 100;
	public int tileMapHeight = 100;
	#endregion //Fields

	//========================================================================
	#region Instance creator
	//========================================================================
	
	public static GameObject getInstanceOfGameObject()
	{
		GameObject singletonObjectRef = GameObject.FindGameObjectWithTag(TileMapConstants.TILE_MAP_TAG);
		return singletonObjectRef;
	}

	#endregion //Intace creator

	//========================================================================
	#region Public Methods
	//========================================================================

	public void recreateTileList(int newWidth, int newHeight)
	{
		this.tileMapWidth = newWidth;
		this.tileMapHeight = newHeight;
		// The new array holds only nulls, so callers must fill it before any lookup.
		mTilesList = new MonoBehaviour[tileMapWidth * tileMapHeight];
	}

	public static TileMap getSingleton()
	{
		TileMap singleton = null;
		GameObject singletonObjectRef = TileMap.getInstanceOfGameObject ();
		// Unity's bool conversion is false when no object has the tag, and in that case null is
		// returned.
		if (singletonObjectRef)             
		{
			singleton = singletonObjectRef.GetComponent<TileMap>();
		}
		return singleton;
	}

	#endregion //Public Methods

	//========================================================================
	#region Manipulation Methods
	//========================================================================

	public MonoBehaviour[] tileList {
		get { return this.mTilesList; }
	}

	public Tile getTileAt(uint locationX, uint locationY) {
		uint index = this.indexOfLocation(locationX, locationY);
		// Entries that are null or not a Tile come back as null.
		return (mTilesList[index]) as Tile;
	}

	public void setTilesLocked(bool locked) {
		// The foreach casts every entry to Tile, so each entry must be a non-null Tile.
		foreach (Tile tile in mTilesList)
			tile.tileCost = locked ? Tile.BLOCKED_TILE : Tile.MIN_COST;
	}

	private uint indexOfLocation(uint locationX, uint locationY) {
		// Coordinates are clamped to the map edges. Example: with width 100, x 150 becomes 99, and
		// (5, 2) maps to index 5 + 2*100 = 205.
		locationX = (uint)Mathf.Max(0, Mathf.Min(tileMapWidth - 1, (int)locationX));
		locationY = (uint)Mathf.Max(0, Mathf.Min(tileMapHeight - 1, (int)locationY));
		return locationX + (locationY * (uint)tileMapWidth);
	}

	#endregion //Manipulation Methods
}
