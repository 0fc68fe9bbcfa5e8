/*
 * At Start, writes currentType into the tile under this object's position, and that tile recolors
 * itself through the tileType setter.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;

[System.Serializable]
public class TileTypeDetector : MonoBehaviour {

	public int currentType = Tile.TILE_TYPE_EMPTY;
	// Use this for initialization
	public void Start () {
		TileUtil.tileFromPosition (this.transform.position).tileType = (currentType);
	}

	public void Main()
	{}

}
