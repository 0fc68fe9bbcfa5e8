/*
 * Moves a pushable totem along the colliding player's path. When a player collider enters, the
 * totem records that player and the player's path and fixes a movement axis from their relative
 * tiles. It then fires CollideWithTotem and builds a MovementTween that pulls each following tile
 * through nextTile. Unless canMoveAhead is set, a path tile off the starting row or column ends
 * the push with StopMoving. The player, path, axis, start coordinates and fail flag are shared
 * state. The tween ending, stopMoving, teleportTo or the player leaving the MoveTotem and Run
 * states all clear that state.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TotemController : MonoBehaviour
{
 
	public float movementSpeed = Constants.MOVEMENT_SPEED;
	public bool canMoveAhead = false;
	
	public AudioClip moveAudio = null;
	
	[System.NonSerialized]
	const int MOVEMENT_DIRECTION_UNKNOWN = 0;
	[System.NonSerialized]
	const int MOVEMENT_DIRECTION_LEFT_RIGHT = 1;
	[System.NonSerialized]
	const int MOVEMENT_DIRECTION_TOP_BOTTOM = 2;
	
	/// <summary>
	/// Created once per push; null means the totem is idle or the push was cancelled.
	/// </summary>
	private MovementTween mMovementTween = null;
	/// <summary>
	/// The player currently pushing; while it is null, Update snaps the totem to the centre of its
	/// tile.
	/// </summary>
	private GameObject mCollisedPlayer = null;
	
	/// <summary>
	/// The pushing player's path list as returned by its PathManager; index 0 is treated as the
	/// tile already occupied.
	/// </summary>
	private List<Tile> mPath = null;
	private int mStartX = 0;
	private int mStartY = 0;
	private int mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
	/// <summary>
	/// Set when a locked tile lies far ahead; it takes effect on the following nextTile call and
	/// not the call that sets it.
	/// </summary>
	private bool mNextTileFail = false;
	
	public virtual void  OnTriggerExit(Collider other)
	{
		// Player colliders sit on a child object, so the parent is tested for the Player
		// component.
		var collidedObject = (other.gameObject.transform.parent != null) ? other.gameObject.transform.parent.gameObject : null;
		if ((collidedObject && collidedObject.GetComponent<Player>()))
		{
			collidedObject.BroadcastMessage("flushTotem",null,SendMessageOptions.DontRequireReceiver);	
		}
	}
	
	public virtual void  OnTriggerStay(Collider other)
	{
		var collidedObject = (other.gameObject.transform.parent != null) ? other.gameObject.transform.parent.gameObject : null;
		// Only reacts while the player's FSM is in its Run state, so a standing player touching
		// the totem does not push it.
		if (((collidedObject && collidedObject.GetComponent<Player>()) && collidedObject.GetComponent<MainPlayerFSM>().state == "Run"))
		{
			setDirection(other.gameObject);
			
			if (nextTile(true) != null)
			{
				// Re-entering is harmless for the same player, because OnTriggerEnter ignores a
				// player that is already recorded.
				OnTriggerEnter(other);
			}
			else
			{
				FSMUtil.fireEvent(collidedObject,"StopMoving");
			}
		}
	}
	
	
	public virtual void  OnTriggerEnter(Collider other)
	{
		var collidedObject = (other.gameObject.transform.parent != null) ? other.gameObject.transform.parent.gameObject : null;
		// The inequality check stops repeated triggers from resetting an ongoing push.
		if (((collidedObject && collidedObject.GetComponent<Player>()) && (mCollisedPlayer != collidedObject)))
		{
			mCollisedPlayer = collidedObject;
			mPath = mCollisedPlayer.GetComponent<PathManager>().path;
			
			collidedObject.BroadcastMessage("setupTotem", this.gameObject,SendMessageOptions.DontRequireReceiver); 
			setDirection(other.gameObject);
			if ((nextTile() != null))
			{
				
				FSMUtil.fireEvent(collidedObject,"CollideWithTotem");
				collidedObject.BroadcastMessage("setupTotem", this.gameObject,SendMessageOptions.DontRequireReceiver); 
			}
			else
			{
				// With no tile to move to, the player is told to search a path and the totem
				// forgets it, so a later contact starts afresh.
				FSMUtil.fireEvent(collidedObject,"SearchPath");
				mCollisedPlayer = null;
				mPath = null;
				return;
			}
			
			if (mMovementTween == null)
			{
				// The tween asks for each next tile through this callback and plays the move sound
				// only when a tile is returned.
				mMovementTween = new MovementTween(transform,() => { var next = nextTile(); if (next != null) audio.PlayOneShot(moveAudio,1); return next; },movementSpeed);
				mMovementTween.isTotem = true;
			}
		}
	}
	
	
	public virtual bool  isCanStartPath(List<Tile> path)
	{
		setDirection(mCollisedPlayer);
		return nextTile(true)!=null;
	}
	
	
	public virtual void setDirection(GameObject player)
	{
		var tile = TileUtil.tileFromPosition(gameObject.transform.position);
		var playerTile = TileUtil.tileFromPosition(player.transform.position);
		mStartX = ((int)tile.locationX);
		mStartY = ((int)tile.locationY);
		// Example: totem on (4,2) and player on (3,2) differ in X, giving LEFT_RIGHT; equal X
		// gives TOP_BOTTOM.
		mMovementDirection = (mStartX != ((int)playerTile.locationX)) ? MOVEMENT_DIRECTION_LEFT_RIGHT : MOVEMENT_DIRECTION_TOP_BOTTOM;
	}
	
	
	public virtual Tile nextTile()
	{	
	return nextTile(true);
	}
	
	/// <summary>
	/// Returns the next path tile for the tween, or null to end movement. fromStart lets the
	/// look-ahead skip a tile the totem already stands on.
	/// </summary>
	public virtual Tile  nextTile (bool fromStart)
	{
		
		var t = getNextTile();
		var tile = TileUtil.tileFromPosition(gameObject.transform.position);
		var tNext = t;
		
		// If the totem already occupies path[1], tNext looks at path[2] instead, and that tile
		// decides the axis and the lock test.
		if ((tile == tNext))
		{
			if (fromStart)
			{
				tNext = getNextTile(2);
			}
		}
		
		// The axis is derived here only when setDirection has not set it, from whether the next
		// tile shares the totem's X.
		if ((mMovementDirection == MOVEMENT_DIRECTION_UNKNOWN))
		{
			mStartX = ((int)tile.locationX);
			mStartY = ((int)tile.locationY);
			if ((tNext && mStartX == ((int)tNext.locationX))){mMovementDirection = MOVEMENT_DIRECTION_TOP_BOTTOM;}
			else if ((tNext)){mMovementDirection = MOVEMENT_DIRECTION_LEFT_RIGHT;}
		}
		
		if ((!canMoveAhead && t))
		{
			// The && pairs bind before ||, so the tile must share mStartY on a LEFT_RIGHT push or
			// mStartX on a TOP_BOTTOM push. Example: LEFT_RIGHT with mStartY 2 and t at (5,3)
			// stops the player and releases the totem.
			if (!(t && (mMovementDirection == MOVEMENT_DIRECTION_LEFT_RIGHT && ((int)t.locationY == mStartY) || mMovementDirection == MOVEMENT_DIRECTION_TOP_BOTTOM && ((int)t.locationX == mStartX))))
			{
				FSMUtil.fireEvent(mCollisedPlayer,"StopMoving");
				t = null;
				mMovementTween = null;
				mCollisedPlayer = null;
				mNextTileFail = false;
			}
			
			
			}
		
		if (mNextTileFail)
		{
			t = null;
			mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
			mStartX = 0;
			mStartY = 0;
		}
		
		// The flag needs a locked tile more than two tiles away on both axes at once.
		if ((tNext && tNext.locked && Mathf.Abs((int)(tNext.locationX - tile.locationX)) > 2 && Mathf.Abs((int)(tNext.locationY - tile.locationY)) > 2))
		{
			mNextTileFail = true;
		}
	
		return t;
	}
	
	
	
	public virtual void  stopMoving()
	{
		
		// Clears the shared path list itself, so the player's PathManager sees it emptied.
		mPath.Clear();
		mCollisedPlayer.BroadcastMessage("flushTotem",null,SendMessageOptions.DontRequireReceiver);
		
		mMovementTween = null;
		mCollisedPlayer = null;
		mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
		mStartX = 0;
		mStartY = 0;
	}
	
	
	public virtual void  teleportTo(Transform destination)
	{   
			mMovementTween = null;
			mCollisedPlayer = null;
			
			mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
			mStartX = 0;
			mStartY = 0;
	}
	
	
	private Tile  getNextTile()
	{
		return getNextTile(1);
	}


	
	/// <summary>
	/// Returns mPath[count] when the path is longer than count, and the last entry when its length
	/// equals count. Example: a one-tile path with count 1 returns path[0]; a null or shorter path
	/// returns null.
	/// </summary>
	private Tile  getNextTile(int count)
	{
		Tile t = null;
		
		if ((mPath != null) && (mPath.Count > count))
		{
			t = mPath[count];
		}
		if ((mPath != null) && (mPath.Count == count))
		{
			t = mPath[count-1];
		}
		
		return t;
	}

	public virtual void  Update()
	{
	
		// A true result from the tween's update ends the push: the player is released and told to
		// stop.
		if ((mMovementTween != null && mMovementTween.update()))
		{
			if ((mCollisedPlayer))
			{
				mCollisedPlayer.BroadcastMessage("flushTotem",null,SendMessageOptions.DontRequireReceiver);
				FSMUtil.fireEvent(mCollisedPlayer,"StopMoving");
				mCollisedPlayer = null;
				mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
				mStartX = 0;
				mStartY = 0;
				mMovementTween = null;
				mNextTileFail = false;
			}
		}
		
		if (!mCollisedPlayer){MovementUtil.moveTowards(gameObject.transform,TileUtil.tileFromPosition(gameObject.transform.position),Time.deltaTime,movementSpeed);}
	
		// The player leaving both MoveTotem and Run, for example by being interrupted, silently
		// releases the totem without firing events.
		if (((mCollisedPlayer) 
		&& mCollisedPlayer.GetComponent<MainPlayerFSM>().state != "MoveTotem" 
		&& mCollisedPlayer.GetComponent<MainPlayerFSM>().state != "Run"))
		{
			mCollisedPlayer = null;
			mMovementTween = null;
			mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
			mNextTileFail = false;
			
			mMovementDirection = MOVEMENT_DIRECTION_UNKNOWN;
			mStartX = 0;
			mStartY = 0;
		}
		
	}
	
}
