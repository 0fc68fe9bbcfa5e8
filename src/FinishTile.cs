using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Ends the level once enough players stand on this tile; each arrival schedules finishGame, which
/// counts whoever is still listed at that moment.
/// </summary>
[System.Serializable]
public class FinishTile : CommonBehaviour
{    
    /** XXX This flag seems broken. Right now returns is always true after the
     * level finishes, however its true value is needed to avoid showing
     * animations out of order when player and animals enters together. */
	public bool isEmpty = true;
	public int numberOfPlayersToWin = 2;
	public AudioClip[] exitAudio;
	
	private List<GameObject> mPlayerList = new List<GameObject>();
	
	[SerializeField]
	private int mInitialAccessibilityMask = (3 | 4 | 8);
	
	/**
 * Mark this Tile as the finish one.
 *
 * @see LayerManager.loadNewLevel
 */
	public virtual void Start ()
	{
		var tile = TileUtil.tileFromPosition (gameObject.transform.position);
		tile.finishTile = true;
	}
	
	/**
 * This is how a player/animal finishes a level.
 *
 * Monsters that enters this tile are just ignored.
 */
	public virtual void OnTriggerStay (Collider other)
	{
		if (other.collider.gameObject.GetComponent<Player>())
			checkPlayerState (other.collider.gameObject);
	}
	
	private void checkPlayerState (GameObject @object)
	{
		// Only objects with a Player component reach here; OnTriggerStay passes over the rest.
		var playerTile = @object.GetComponent<Player>().currentTile;
		var finishTile = TileUtil.tileFromPosition (gameObject.transform.position);
		var stateMachine = @object.GetComponent<MainPlayerFSM>();
		
		// While the totem lock is set, arrivals are ignored entirely: no event, no listing, no
		// sound.
		if (!finishTile.totemLocked)
		{
			var objectTile = TileUtil.tileFromPosition(@object.transform.position);
			
			// Rotates the game object to show where the player will get out of the exit. 
			if (objectTile != finishTile)
			{
				isEmpty = false;
				Quaternion rotation = gameObject.transform.rotation;
				float angle = 0;
				
				// The X difference is checked before Y, so a diagonal approach is oriented by its
				// X offset alone.
				if (objectTile.locationX - finishTile.locationX > 0)
					angle = 270;
				else if (objectTile.locationX - finishTile.locationX < 0)
					angle = 90;
				
				else if (objectTile.locationY - finishTile.locationY > 0)
				     angle = 180;
				else if (objectTile.locationY - finishTile.locationY < 0)
				     angle = 0;

				gameObject.transform.rotation = Quaternion.Euler(0, angle, 0);
			}
			
			FSMUtil.fireEvent (@object, "GoToExit");
			// OnTriggerStay fires every physics step, so this guard keeps each player listed, and
			// its exit sound played, once.
			if (!mPlayerList.Contains (@object))
			{
				mPlayerList.Add(@object);
				StartCoroutine(playEnterAudio());
			}
			// Called again on every stay, so several delayed finishGame calls can be queued for
			// the same arrival.
			CoroutineUtil.runWithDelay(this, 3, "finishGame");
			
			@object.BroadcastMessage ("isFireEnabled", false, SendMessageOptions.DontRequireReceiver);
			
			if (gameObject.GetComponent<Animator>())
			{
				gameObject.GetComponent<Animator>().SetBool("exit", true);
				CoroutineUtil.runWithDelay(this, 0.91f, "exit");
			}
        }
	}
	
	/* XXX FAKE PUBLIC: */
	protected virtual void exit ()
	{
		if (gameObject.GetComponent<Animator>())
			gameObject.GetComponent<Animator>().SetBool("exit", false);
	}

    /* XXX FAKE PUBLIC: */
    protected virtual void finishGame ()
    {
        // Deactivated players never raise OnTriggerExit here, so they stay counted toward
        // numberOfPlayersToWin.
        foreach (GameObject player in mPlayerList)
        {
            // This stops the player behaviors, stopping it forever.
            // Otherwise, the actions run in the background, which can be undesirable.
            player.SetActive(false);
        }
		    
		var tile = TileUtil.tileFromPosition(gameObject.transform.position);
		isEmpty = true;
        // With the default of 2, a single player finishing alone only gets disabled and does not
        // win.
        if (mPlayerList.Count >= numberOfPlayersToWin)
		{
			// XXX A GameManager class would be nice to handle this:
			var manager = GameObject.FindWithTag("GameController").GetComponent(typeof(GameController)) as GameController;
			manager.winLevel();
			
			// Simple trick to avoid a reference to another complex(?) object:
			gameObject.SendMessage ("finishLevel", SendMessageOptions.DontRequireReceiver);
		}
    }
	
	public virtual void OnTriggerExit (Collider other)
	{
		// Remove is a no-op for objects that were never listed, such as monsters.
		mPlayerList.Remove(other.gameObject);
	}

	IEnumerator playEnterAudio()
	{
        // Waits one frame before playing, so the sound starts after the exit state is set.
        yield return null;
		PlayRandomSound(exitAudio);
	}
}
