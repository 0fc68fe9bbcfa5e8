/*
 * Holds the trap the player is in and the death and exit flags, and reports the player's tile,
 * using the walking target while running.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class Player : MonoBehaviour
{
	private GameObject mCurrentTrapObject;

	private bool mIsDied;

	private bool mIsExit;

	public virtual void onTrapEnter(GameObject trap)
	{
		this.mCurrentTrapObject = trap;
	}

	public virtual void onTrapExit(GameObject trap)
	{
		// Leaving an older trap after entering a newer one keeps the newer trap recorded.
		if (this.mCurrentTrapObject == trap)
		{
			this.mCurrentTrapObject = null;
		}
	}

	public virtual Tile currentTile
	{
		get
		{
			Tile result = null;
			MovementManager movementManager = base.GetComponent<MovementManager>();
			// Only in the Run state is the in-flight tile used; otherwise the tile under the
			// position.
			if (movementManager && base.GetComponent<MainPlayerFSM>().state == "Run")
			{
				result = movementManager.currentTile;
			}
			else
			{
				result = TileUtil.tileFromPosition(base.gameObject.transform.position);
			}
			return result;
		}
	}

	public virtual bool isLastTile
	{
		get
		{
			UnityEngine.Debug.Log("path.count = " + base.GetComponent<PathManager>().path.Count);
			// True once every queued tile has been popped.
			return base.GetComponent<PathManager>().path.Count == 0;
		}
	}

	public virtual bool isDied
	{
		get
		{
			return this.mIsDied;
		}
		set
		{
			this.mIsDied = value;
		}
	}

	public virtual bool isExit
	{
		get
		{
			return this.mIsExit;
		}
		set
		{
			this.mIsExit = value;
		}
	}
}
