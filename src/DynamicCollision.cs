using UnityEngine;

[System.Serializable]
public class DynamicCollision : MonoBehaviour
{
	private bool	ghostMode = false;
	
	private Tile	mPreviousTile = null;
	private Tile	currentTile = null;

	
	public virtual bool ghost {
		get {
			return ghostMode;
		}
		set { 
			// Acts only on a real change. Going ghost leaves the current tile, and leaving ghost
			// re-enters it.
			if ((ghostMode && !value) || (!ghostMode && value != false)) {
				ghostMode = value;
				// in case the raised state is different than the one
				// at its initial placement just signal the tile it is
				// currently over
				if (ghostMode)
					ExitTile (currentTile);
				else
					EnterTile (currentTile);
			}
		}
	}
	
	public virtual Tile previousTile {
		get {
			return mPreviousTile;
		}
	}
	
	public virtual Tile tile {
		get {
			return currentTile;
		}
	}
	
	public virtual Vector3 tilePosition
	{ 
		get { 
			return currentTile.transform.position; 
		}
	}


	// Use this for initialization
	private void Start ()
	{
        // The object enters its start tile only when it is not a ghost.
        mPreviousTile = currentTile = TileUtil.tileFromPosition (this.transform.position);
		if (!ghostMode)
			currentTile.Enter (this);
	}
	
	// Update is called once per frame
	private void Update ()
	{
		Tile	newTile = TileUtil.tileFromPosition (this.transform.position);
		
		// check whether the game object began to stand on
		// another a tile, or if he left the last one
        if (!ghostMode && this.transform.hasChanged && currentTile != newTile) {

            mPreviousTile = currentTile;
			currentTile = newTile;
			
			// Exit runs before enter, so the previous tile's count drops before the new tile's
			// count rises.
			ExitTile (mPreviousTile);
			EnterTile (currentTile);
		} else {
			// always update current tile
			currentTile = newTile;
		}
	}
	
	private void EnterTile(Tile tile)
	{
		tile.Enter (this);
		// The message goes out only when the tile holds more than one dynamic object, meaning
		// something else shares it.
		if (tile.dynamicsCount > 1) {
			// in case another dynamic object starts to occupy this tile as well
			tile.DynamicsSendMessage ("OnDynamicCollisionEnter", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void ExitTile(Tile tile)
	{
		tile.Exit (this);
		if (tile.dynamicsCount > 0) {
			// if another dynamic object was on 
			tile.DynamicsSendMessage ("OnDynamicCollisionExit", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
