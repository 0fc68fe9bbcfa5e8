/*
 * Snapshot of the player's condition at one tile of a drawn path: the items carried, wet, totem
 * and door-attempt flags, validity, the tile and a money count. A new state starts valid with an
 * empty item list.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerState {
	
	private bool mIsWet;
	private bool mIsValid;
	private bool mTryDoor;
	private bool mIsTotem;
	private List<GameObject> mStateList;
	private int mMoneyItemOnPath;
	private Tile mTile;
	
	public PlayerState() {
		mIsValid = true;
		mStateList = new List<GameObject>();
	}
	
	/// <summary>
	/// Only the dictionary keys are added, appended to any existing entries; the counts are ignored
	/// and the money count restarts at 0.
	/// </summary>
	public virtual void initializeStateList(Dictionary<GameObject, uint> items) {
		var keys = items.Keys;
		foreach (GameObject item in keys) {
			mStateList.Add(item);
		}
		
		mMoneyItemOnPath = 0;
	}
	
	public virtual List<GameObject> stateList {
		set {
			mStateList = value;
		}
		get {
			return mStateList;
		}
	}
	
	public virtual PlayerState clone() {
		var state = new PlayerState();
		state.isValid = mIsValid;
		// The item list is copied into a new list, so adding or removing items on the clone leaves
		// this state unchanged; the tile reference is shared.
		state.stateList = new List<GameObject>(mStateList);
		state.tryDoor = mTryDoor;
		state.tile = mTile;
		state.wet = mIsWet;
		state.isTotem = mIsTotem;
		state.moneyItemCount = mMoneyItemOnPath;

		return state;
	}
	
	public virtual void addState(GameObject name) {
		mStateList.Add(name);
	}
	
	public virtual void removeState(GameObject name) {
		mStateList.Remove(name);
	}
	
	public virtual bool hasState(GameObject name) {
		return mStateList.Contains(name);
	}
	
	public virtual bool tryDoor {
		get {
			return mTryDoor;
		}
		set {
			mTryDoor = value;
		}
	}
	
	public virtual bool wet {
		get {
			return mIsWet;
		}
		set {
			mIsWet = value;
		}
	}
	
	public virtual bool isTotem {
		get {
			return mIsTotem;
		}
		set {
			mIsTotem = value;
		}
	}
	
	public virtual bool isValid
	{
		get {
			return mIsValid;
		}
		set {
			mIsValid = value;
		}
	}
	
	
	public virtual Tile tile {
		get {
			return mTile;
		}
		
		set {
			mTile = value;
		}
	}
	
	public virtual int moneyItemCount {
		get {
			return mMoneyItemOnPath;
		}
		
		set {
			mMoneyItemOnPath = value;
		}
	}
}
