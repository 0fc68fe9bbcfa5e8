/*
 * Decides when a finish point completes the level. A player entering the trigger is placed on a
 * free finish tile and remembered, then a delayed check either wins the level or refreshes the
 * teleports.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FinishSelector : MonoBehaviour {
    
	public FinishTile[] finishList;

	List<GameObject> mPlayerList;
	
    public FinishSelector(){mPlayerList = new List<GameObject>();}
	
	/// <summary>
	/// Snaps this object to the position of the tile under it.
	/// </summary>
	public virtual void Start() {
		var tile = TileUtil.tileFromPosition(gameObject.transform.position);
		gameObject.transform.position = tile.gameObject.transform.position;
	}

	/// <summary>
	/// Only the first empty finish tile takes the player, and only while validateTotems passes;
	/// finishGame then runs 3.5 seconds later through CoroutineUtil.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other) {
		foreach (var finishTile in finishList) {
			if (finishTile.isEmpty && other.gameObject.GetComponent<Player>()) {
				var player = other.gameObject;
				
				var playerTile = player.GetComponent<Player>().currentTile;
				var currTile = TileUtil.tileFromPosition(gameObject.transform.position);
				var playerFSM = player.GetComponent<MainPlayerFSM>();
	
			
				if (validateTotems()) {
					finishTile.OnTriggerStay (other);
					mPlayerList.Add (player);
					CoroutineUtil.runWithDelay(this, 3.5f, "finishGame");
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// False when any TotemController stands on the same tile as this object.
	/// </summary>
	bool validateTotems() {
		var tile = TileUtil.tileFromPosition(gameObject.transform.position);
		var totems = FindObjectsOfType(typeof(TotemController));
		
		foreach (TotemController totem in totems) {
			var t = TileUtil.tileFromPosition(totem.gameObject.transform.position);
			
			if (t == tile) {
				return false;
			}
		}
		
		return true;
	}
	
	protected virtual void finishGame() {
		// Wins only when the remembered count reaches the first finish tile's numberOfPlayersToWin
		// and every remembered player is inactive in the hierarchy; an empty list counts as ready.
		if (mPlayerList.Count >= finishList[0].numberOfPlayersToWin && isReadyPlayers()) {
			((GameController)GameObject.FindWithTag("GameController").GetComponent(typeof(GameController))).winLevel();
		} else {
			GameController.sharedInstance().updateTeleports();
		}
	}
	
	bool isReadyPlayers() {
		bool ready = true;
		
		foreach (GameObject player in mPlayerList) {
			ready = ready && !player.activeInHierarchy;
		}
		
		return ready;
	}
}
