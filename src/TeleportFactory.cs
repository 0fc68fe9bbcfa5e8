/*
 * Handles a teleport tile while a path is drawn. initialize must run before the other methods,
 * since they dereference the fields it sets: the teleport object, its tile and, if set, its
 * destination tile. When the player is not on the teleport, proccessState marks the state valid if
 * neither tile is locked. When both tiles are locked, it lets DrawPath continue instead. setState
 * then lights both tiles green or clears them, but only while both are unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class TeleportFactory: BasicFactory
{
	public TeleportFactory ()
	{
	}
	
	public override ITileFactory create()
	{
		return new TeleportFactory();
	}
	
	public override void deselectTile ()
	{
		setState(false);
	}
	
	public virtual void initialize (GameObject teleport)
	{
		mCurrentObject = teleport;
		mCurrentTeleportTile = TileUtil.tileFromPosition(mCurrentObject.transform.position);
		
		mTeleport = mCurrentObject.GetComponent(typeof(TeleportTile)) as TeleportTile;
		if(mTeleport.destination)
		{
			mDestinationTile = TileUtil.tileFromPosition(mTeleport.destination.transform.position);
		}
	}
	
	public override PlayerState proccessState (PlayerState state, UnityEngine.GameObject sender, bool isUpdate)
	{
		// Updates change the given state in place. Other calls work on a clone.
		PlayerState newState = isUpdate ? state :  state.clone();
		
		mPlayer = sender;
		
		if(mCurrentObject.transform.position != mPlayer.transform.position && mTeleport.destination)
		{
			// If exactly one tile is locked, neither branch runs and isValid keeps its incoming
			// value.
			if(mTeleport && isTeleportTileAvailable(mCurrentTeleportTile) && isTeleportTileAvailable(mDestinationTile))
			{
				newState.isValid = true;
			}
			else
			if(mTeleport && !isTeleportTileAvailable(mCurrentTeleportTile) && !isTeleportTileAvailable(mDestinationTile))
			{
				(mPlayer.GetComponent (typeof(DrawPath)) as DrawPath).canContinue = true;
			}
			setState(newState.isValid);
		}
		
		return newState;
	}
	
	private void setState(bool isActive)
	{
		if(mTeleport.destination && isTeleportTileAvailable(mDestinationTile) && isTeleportTileAvailable(mCurrentTeleportTile))
		{
			refreshLightingScript(mDestinationTile);
			refreshLightingScript(mCurrentTeleportTile);
			if(isActive)
			{
				// The destination gets the arrow lighting on its own object only, while the source
				// tile also broadcasts to its children.
				mDestinationTile.gameObject.SendMessage("loadLightingTileForObject",
					LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE_WITH_ARROW, 
					SendMessageOptions.DontRequireReceiver);
				mCurrentTeleportTile.gameObject.BroadcastMessage("loadLightingTileForObject", 
					LightingTileConstants.GREEN_ANIMATED_LIGHTING_TILE,
					SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				mDestinationTile.gameObject.BroadcastMessage("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
				mCurrentTeleportTile.gameObject.BroadcastMessage("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	private bool isTeleportTileAvailable(Tile tile)
	{
		return !tile.locked;
	}

	private GameObject 	mCurrentObject;
	private GameObject 	mPlayer;
	private Tile 		mCurrentTeleportTile;
	private TeleportTile mTeleport;
	private Tile 		mDestinationTile;
}
