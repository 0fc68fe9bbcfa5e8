using UnityEngine;

/// <summary>
/// Blows wind along transform.forward, locking tile transitions until a tile enters its path.
/// </summary>
public class WindTrap : CommonBehaviour
{
	public float tileSize = 2;
	public float length = 3;
	public GameObject[] Effects;
	BoxCollider blocker;

	Tile myTile;
	Tile stopTile;

	void Start ()
	{
		blocker = GetComponent<BoxCollider> ();
		myTile = TileUtil.tileFromPosition (transform.position);

		UpdateBlocker (tileSize * length);
		Switch (false);

		// The length must be a whole number from 1 to Effects.Length, or this index fails.
		Effects [(int)(length - 1)].SetActive (true);
	}

	void OnTriggerEnter (Collider c)
	{
		// If collider is tile, stop the track in that tile
		Tile tile = TileUtil.tileFromPosition (c.transform.position);
		if (tile != null) {
			var d = Distance (tile);
			// Only a closer tile replaces the current stop tile.
			if (stopTile == null || stopTile != tile && d < Distance (stopTile)) {
				stopTile = tile;
				UpdateBlocker (d);
				Switch (false);
				c.gameObject.SendMessageUpwards ("updateTilesLock", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnTriggerExit (Collider c)
	{
		Tile tile = TileUtil.tileFromPosition (c.transform.position);
		// Only the stop tile leaving restores full reach.
		if (tile == stopTile) {
			stopTile = null;
			UpdateBlocker (tileSize * length);
			Switch (false);
		}
	}

	void Switch (bool enable)
	{
		var pos = transform.position;
		var t0 = TileUtil.tileFromPosition (pos);
		Tile t1 = null;
		// Audio plays whenever the wind is on.
		audio.enabled = !enable;

		// Walks length + 1 steps; transitions stay locked until stopTile, then unlock.
		for (int i = 0; i <= length; i++) {
			// Increment tile
			t1 = t0;
			pos += tileSize * transform.forward;
			t0 = TileUtil.tileFromPosition (pos);
			
			// Set enable/disable from now on
			if (t0 != null) {
				TileUtil.lockTransition (t0, t1, enable);
				if (t0 == stopTile)
					enable = true;
			}
		}
	}

	void UpdateBlocker (float length)
	{
		// blockers scale -1 z, as it originally starts at tile length, but we still need tile size itself to count
		blocker.size = new Vector3 (blocker.size.x, blocker.size.y, length / transform.localScale.z + 1);
		// Half the size, so the box extends forward from the pivot.
		blocker.center = new Vector3 (blocker.center.x, blocker.center.y, 0.5f * blocker.size.z);
	}
}
