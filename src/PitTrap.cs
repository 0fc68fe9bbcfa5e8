using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/**
 * A trap that let who is over it fall out of the map and die. However
 * it takes a little while to open and is possible to never fall into.
 */
[System.Serializable]
public class PitTrap : BasicTrap
{
	public float trapDelay = 1.3F;
	public float delayBeforeRemoval = 2F;
	
	/// <summary>
	/// Null until the first player enters; it is then created once together with the single fire
	/// timer, so the trap arms only once.
	/// </summary>
	private List<GameObject> mCollisionObjects;
	private bool mTemporaryDisabled = false;
	
	/** Check if it is the kind of object that the trap should be affected
	 * by. */
	public override void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.GetComponent<Player>())
		{
			// Notify the parent class that something went into the trap range.
			base.OnTriggerEnter (other);
			
			// Sets the collider objects.
			// This check ensure the collision list isn't recreated multiple times.
			if (mCollisionObjects == null)
			{
				mCollisionObjects = new List<GameObject>();
				
	    		// after a little while, will fire the trap and let
	    		// who is over it fall out.
	    		CoroutineUtil.runWithDelay(this, trapDelay, "fire");
    		}
    		
    		mCollisionObjects.Add(other.gameObject);
		}
	}
	
	public override void OnTriggerExit (Collider other)
	{
		if(other.gameObject.GetComponent<Player>())
		{
			// Notify the parent class that something went out of the trap.
			base.OnTriggerExit (other);
			// An exit with no earlier player entry would throw here because the list is still
			// null.
			mCollisionObjects.Remove(other.gameObject);
		}
	}
	
	/** After the delay, fire the trap, letting any in-place object
	 * to fall. */
	public virtual IEnumerator fire ()
	{	
		// A monster passing by holds the trap back, rechecking every trapDelay seconds until
		// dynamic collision clears.
		while (mTemporaryDisabled)
			yield return new WaitForSeconds(trapDelay);
		
		// Players who walked off earlier have already been removed, so only those still on the
		// trap fall.
		foreach (GameObject target in mCollisionObjects)
		{
			if (target)
			{
    			FSMUtil.fireEvent (target, "PitTrap");
			}
		}

		// BroadcastMessage requires a receiver; fallDown on this component provides one.
		gameObject.BroadcastMessage ("fallDown");
		CoroutineUtil.runWithDelay(this, delayBeforeRemoval, "removeFromScene");
	}
	
	/** The tile is not accessible anymore and any object inside it gets a gravity.
	 * Which, in most cases, kills these objects. */
	protected virtual void fallDown ()
	{
		// Marks the tile as blocked before it drops, so nothing gets routed onto it.
		gameObject.GetComponent<Tile>().tileCost = Tile.BLOCKED_TILE;
		
		// Changing the physics state of the object.
		if (gameObject.rigidbody == null)
			gameObject.AddComponent(typeof(Rigidbody));
		gameObject.rigidbody.useGravity = true;
	}
	
	protected virtual void removeFromScene ()
	{
		Destroy(gameObject);
	}

	/** A monster has possibly walk by this Tile, which means that the trap should
	 * not react to other GameObjects. */
	public virtual void onMonsterEnter ()
	{
		mTemporaryDisabled = true;
	}

	public virtual void onDynamicCollisionChanged (bool value)
	{
		// Only a false value re-enables the trap; true leaves it as it is.
		if (!value)
			mTemporaryDisabled = false;
	}
}
