/*
 * Destroys tiles in numbered steps in crash-tile mode. tileList holds one tile list per step,
 * filled in the inspector or by registerTileForStep. Start sets the shared instance and adds a
 * TileDestroyer to listed tiles. It then schedules the first stepFinished after one second. Each
 * stepFinished finishes the previous step and animates the next.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class TileDestroyController : MonoBehaviour
{
	[Serializable]
	public class TileList
	{
		public List<Tile> list;
		public TileList ()
		{
			list = new List<Tile>();
		}
	}
	
	[NonSerialized]
	public static TileDestroyController gsSharedInstance;
	public List<TileList> tileList;
	private int mCurrentStepIndex;
	
	public static TileDestroyController instance ()
	{
		return gsSharedInstance;
	}
	
	public TileDestroyController ()
	{
		tileList = new List<TileList>();
		// Starting at -1 makes the first stepFinished only animate step 0.
		mCurrentStepIndex = -1;
	}
	
	public virtual void Start () 
	{
		gsSharedInstance = this;
		
		foreach(TileList tileListObj in tileList)
		{
			foreach(Tile tile in tileListObj.list)
			{
				if(tile.gameObject.GetComponent<TileDestroyer>() == null)
					tile.gameObject.AddComponent<TileDestroyer>();
			}
		}

		CoroutineUtil.runWithDelay( this, 1f, "stepFinished" );
	}
	
	public virtual IEnumerator stepFinished()
	{
		// Outside crash-tile mode the coroutine ends at once and the step index stays unchanged.
		if(GameController.sharedInstance().gameMode != GameModes.CrashTileGameMode)
		{
			yield break;
		}
		
		// end destroy animation on previous step
		if(mCurrentStepIndex < tileList.Count && mCurrentStepIndex >= 0)
		{
			TileList listToDestroy = tileList[mCurrentStepIndex];
			foreach(Tile tile in listToDestroy.list)
			{
				tile.gameObject.BroadcastMessage("finishAnimationAndDestroy", SendMessageOptions.DontRequireReceiver);
			}
		}

		// start destroy animation on the next step
		
		mCurrentStepIndex ++;
		
		if(mCurrentStepIndex < tileList.Count)
		{
			TileList listToAnimate = tileList[mCurrentStepIndex];
			foreach(Tile tile in listToAnimate.list)
			{
				// Tiles within a step start 0.01 seconds apart rather than together.
				yield return new WaitForSeconds(0.01f);
				
				tile.gameObject.BroadcastMessage("startDestroyAnimation", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Tiles registered after Start get no TileDestroyer from this class.
	/// </summary>
	public virtual void registerTileForStep (int index, Tile tile)
	{
		// check if not list for step element with the specified index exist
		if(index < tileList.Count)
		{
			// list exist - just add tile
			if(!tileList[index].list.Contains(tile))
				tileList[index].list.Add(tile);
		}
		else
		{
			// init list with indices from 0 to index
			int countForCreation = index - tileList.Count;
			// Pads with empty lists up to index. With 2 lists and index 4, countForCreation is 2,
			// so 3 lists are added and index 4 becomes valid.
			for(int i = 0; i <= countForCreation; i++)
			{
				tileList.Add(new TileList());
			}
			tileList[index].list.Add(tile);
		}
	}
}
