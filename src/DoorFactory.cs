/*
 * Ties a door trap to its DoorFSM and takes the door key's name as the output state.
 * deselectLinkedObjects resets the lighting on the tiles under the door's active linked objects
 * and on the door's own tiles, clears the links, then asks the FSM to find its trigger and key
 * again. initialize must run before deselectLinkedObjects, because deselectLinkedObjects uses
 * mDoorFSM.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class DoorFactory : BasicFactory
{		
	private GameObject			mCurrentTrap 		= null;
	private GameObject 			mDoorKey 			= null;	
	private GameObject 			mPlayer 			= null;
	private DoorFSM				mDoorFSM			= null; 
		
	private GameObject[]		mPlayerList			= null;
	private Tile				mTileUnderPlayer	= null;
	
	private AudioClip			mLockedAudio		= null;
	private AudioClip			mUnlockedAudio		= null;
		
	public virtual void Start ()
	{		
		// Player objects are collected by tag, and both door sounds load from Resources; the as
		// cast leaves a clip null when nothing loads at that path.
		mPlayerList = GameObject.FindGameObjectsWithTag("Player");
		mLockedAudio = Resources.Load( "Core/Sound/g_steps_door_close" ) as AudioClip;	
		mUnlockedAudio = Resources.Load( "Core/Sound/g_steps_door_open" ) as AudioClip;
	}
	
	public override ITileFactory create()
	{		
		return new DoorFactory();
	}
	
	public override void deselectTile ()
	{

	}
	
	/// <summary>
	/// The trap must carry a DoorFSM, otherwise reading key throws; with no key assigned,
	/// outPutState is left unchanged.
	/// </summary>
	public virtual void initialize(GameObject trap)
	{
		mCurrentTrap = trap;
		mDoorFSM = mCurrentTrap.GetComponent(typeof(DoorFSM)) as DoorFSM;

		mDoorKey = mDoorFSM.key;	
		if (mDoorKey)
			outPutState = mDoorKey.name;
	}
	
	public override PlayerState proccessState(PlayerState state, GameObject sender, bool isUpdate)
	{
		// On update the same state object is passed through, otherwise a copy is returned so the
		// caller's changes leave the original untouched.
		return (isUpdate)? state : state.clone();
	}

	public virtual void deselectLinkedObjects ()
	{
		List<Tile> affectedTiles = getTileUnderLinkedDoorObjects ();
		foreach (Tile affectedTile in affectedTiles) {
			if (affectedTile) {
				refreshLightingScript (affectedTile);
				affectedTile.transform.BroadcastMessage ("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (mTileUnderPlayer)
			mDoorFSM.linkedObjects.Remove (mTileUnderPlayer.transform.gameObject);

		foreach (Tile doorTiles in mDoorFSM.tiles) {
			if (doorTiles) {
				refreshLightingScript (doorTiles);
				doorTiles.transform.BroadcastMessage ("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
			}
		}
		// The links are cleared only after the lighting on their tiles has been reset, because the
		// tile lookup above reads this list.
		mDoorFSM.linkedObjects.Clear ();
		mDoorFSM.findTrigger ();
		mDoorFSM.findKey ();
	}
	
	/// <summary>
	/// Null entries are skipped, and Items that are used or inactive are left out; objects without
	/// an Item always count as active.
	/// </summary>
	private List<Tile> getTileUnderLinkedDoorObjects()
	{
		List<Tile> list = new List<Tile> ();
		foreach (GameObject linkedObject in mDoorFSM.linkedObjects)
		{
			bool linkedObjectIsActive = true;
			if (linkedObject && linkedObject.GetComponent<Item> ())
					linkedObjectIsActive = !linkedObject.GetComponent<Item> ().isUsed && linkedObject.GetComponent<Item> ().isActive;
			
			if (linkedObject) {
				if (linkedObjectIsActive) {
					Tile linkedObjectTile = TileUtil.tileFromPosition (linkedObject.transform.position);
					list.Add (linkedObjectTile);
				}
			}
		}
		return list;
	}
}
