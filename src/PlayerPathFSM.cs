/*
 * Tracks the player's state along a path being drawn, one PlayerState per tile, so each step can
 * be checked and the combo shown. startPath resets the list with an initial state built from the
 * backpack's items and the wet, totem and door flags, then adds the first tile. Later tiles get
 * their state from the tile's factory component, named by tile.currentFactory, or a copy of the
 * last state when there is none. Each change updates DrawPath.canContinue and broadcasts
 * updateCombo with the current money count.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerPathFSM : MonoBehaviour {
	
	/// <summary>
	/// Index 0 holds the initial state; currentState needs at least two entries and previousState
	/// three.
	/// </summary>
	List<PlayerState> mTileState;
	bool mIsWet;
	bool mIsTotem;
	
	public PlayerPathFSM() {
		mTileState = new List<PlayerState>();
	}
	
	public virtual void startPath(Tile tile) {
		var item = new PlayerState();
		mTileState.Clear ();
		item.initializeStateList(((Backpack)this.gameObject.GetComponent(typeof(Backpack))).getItemMap());
		
		if (mIsWet) {
			item.wet = true;
		}
		
		item.isTotem = gameObject.GetComponent<TotemMoving>().totem != null;
		item.tryDoor = tile.currentFactory == "DoorFactory";
		mTileState.Add(item);
		addState(tile);
	}
	
	public virtual void isWet(bool value) {
		mIsWet = value;
	}
	
	public virtual void addTile(Tile tile) {
		addState(tile);
	}
	
	public virtual void removeTile(Tile tile) {
		removeTile(tile, false);
	}
	
	public virtual void removeTile(Tile tile, bool isSilence) {
		// Removal pops the newest state, tells the tile to drop its lighting and, unless silent,
		// deselects it through its factory; the remaining states are then reprocessed.
		if (mTileState.Count > 0) {
			tile.transform.BroadcastMessage("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
			
			var tileFactory = tile.transform.gameObject.GetComponent(tile.currentFactory) as ITileFactory;
			
			if (tileFactory != null && !isSilence) {
				tileFactory.deselectTile();
			}
			
			mTileState.RemoveAt(mTileState.Count - 1);
			refreshTileList();
			
			if (mTileState.Count > 0) {
				((DrawPath)this.gameObject.GetComponent(typeof(DrawPath))).canContinue = mTileState[mTileState.Count - 1].isValid && 
				(!isSilence || !isSilence);
				
				if (currentState != null) {
					this.gameObject.BroadcastMessage("updateCombo", currentState.moneyItemCount, SendMessageOptions.DontRequireReceiver);
				}
			} else {
				((DrawPath)this.gameObject.GetComponent(typeof(DrawPath))).canContinue = true;
			}
		}
	}
	
	void addState(Tile tile) {
		if (tile.transform.gameObject.GetComponent(tile.currentFactory)) {
			var tileFactory = (ITileFactory)tile.transform.gameObject.GetComponent(tile.currentFactory);
			
			// With only the initial entry, that same object is reused for the first tile, so
			// entries 0 and 1 are one instance; later tiles process the last state with the
			// preview flag false.
			var state = mTileState.Count == 1 ? mTileState[0] : tileFactory.proccessState(mTileState[mTileState.Count - 1], 
				this.gameObject, false);
				
			state.tile = tile;
			// A totem-locked tile marks the state; otherwise the flag from the processed state is
			// kept.
			state.isTotem = tile.totemLocked || state.isTotem;
			mTileState.Add(state);
		} else {
			// A tile without a factory copies the last state, changing only the tile, a cleared
			// door attempt and validity forced true.
			var item = mTileState[mTileState.Count - 1].clone();
			item.tryDoor = false;
			item.tile = tile;
			item.isValid = true;
			item.isTotem = tile.totemLocked || item.isTotem;
			mTileState.Add(item);
		}
		
		((DrawPath)this.gameObject.GetComponent(typeof(DrawPath))).canContinue = mTileState.Count <= 1
		|| mTileState[mTileState.Count - 1].isValid;
		
		if (currentState != null) {
			this.gameObject.BroadcastMessage("updateCombo", currentState.moneyItemCount, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Previews a step without storing it: the tile's factory processes currentState with the
	/// preview flag true, and a tile without a factory is valid only when the previous state's tile
	/// uses DoorFactory. With fewer than three entries, only non-door tiles pass.
	/// </summary>
	public virtual bool validateNextTile(Tile tile) {
		if (previousState != null) {
			var item = previousState.clone();
			
			if (tile.transform.gameObject.GetComponent(tile.currentFactory)) {
				var tileFactory = (ITileFactory)tile.transform.gameObject.GetComponent(tile.currentFactory);
				item = tileFactory.proccessState (currentState, this.gameObject, true);
				
				if (tile.currentFactory != "DoorFactory") {
					item.tryDoor = false;
				}
			} else {
				item.tryDoor = false;
				item.isValid = item.tile.currentFactory == "DoorFactory";
			}

			return item != null && item.isValid;
		} 

		return tile.currentFactory != "DoorFactory";
	}
	
	void refreshTileList() {
		foreach (PlayerState state in mTileState) {
			var tile = state.tile;
			
			// Every entry past the start tile whose tile has a factory is processed again in
			// preview mode against the newest state; a one-entry list is skipped.
			if (tile && 
				tile.transform.gameObject.GetComponent(tile.currentFactory) && 
				tile != mTileState[0].tile && mTileState.Count != 1) {
				
				var tileFactory = (ITileFactory)tile.transform.gameObject.GetComponent(tile.currentFactory);
				tileFactory.proccessState(mTileState[mTileState.Count - 1], this.gameObject, true);
			}
		}
	}
	
	public virtual PlayerState currentState
	{
		get { 
			return mTileState.Count <= 1 ? null : mTileState[mTileState.Count-1]; 
		}
	}
	
	public virtual PlayerState previousState
	{
		get { 
			return mTileState.Count <= 2 ? null : mTileState[mTileState.Count-2]; 
		}
	}
	
	public virtual bool isTotem
	{
		get { 
			// Reads the newest state's flag; false on an empty list.
			return (mTileState.Count > 0) && (mTileState[mTileState.Count-1].isTotem); 
		}
		
		set {
			mIsTotem = value;
		}
	}

}
