/*
 * Holds fixed tile map dimensions and the tag that identifies the tile map object.
 */
using UnityEngine;
using System;

[System.Serializable]
public sealed class TileMapConstants {
	// max tile map width/height size x/z axis
	
	[NonSerialized] public	const float		TILE_SIZE = 2.0f;
	[NonSerialized] public	const uint		TILE_MAP_HEIGHT = 100;
	[NonSerialized] public	const uint		TILE_MAP_WIDTH = 100;
	[NonSerialized] public	const uint		TILE_HEIGHT = 50;
	[NonSerialized] public	const uint		TILE_WIDTH = 50;

	[NonSerialized] public	const string	TILE_MAP_TAG = "TileMap";
}
