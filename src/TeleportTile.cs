/*
 * Sends whatever stands on this pad to the pad at destination, which must carry its own
 * TeleportTile, and keeps both pads' effects and textures in step with their lock state.
 * OnTriggerStay launches teleportingCharacter when the destination is unlocked, empty and not
 * itself mid-send. accessibleExit and teleportedSuccess form a handshake: the sender marks itself,
 * and the receiver clears those marks when the traveller steps off, so arrivals are not sent
 * straight back. checkDestination resyncs flags and visuals every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TeleportTile : MonoBehaviour
{
	public Transform destination;
	public ItemColor teleportColor = ItemColor.NONE_COLOR;
	
	public Texture disabledTeleportTexture;
	public Texture enabledTeleportTexture;
	public AudioClip teleportAudio;
	public AudioClip teleportRestoreAudio;
	
	/// <summary>
	/// Colliders of any kind inside the trigger; the paired pad reads it to tell whether this end
	/// is occupied.
	/// </summary>
	public int peopleCount = 0;
    public InputController inputController;
    public bool exitStep = false;
    public bool changeDirection = true;

	/// <summary>
	/// False after this pad sends someone, or while the paired pad is occupied; the other pad can
	/// set it through accessibleExit.
	/// </summary>
	private bool mIsAccessibleExit = true;
	/// <summary>
	/// Set at launch and cleared by the receiving pad's OnTriggerExit or by checkDestination; the
	/// paired pad will not send while it is set.
	/// </summary>
	private bool mTeleportedSuccess = false;
	
	[SerializeField]
	private GameObject mFxObject;
	private Tile mDestinationTile;
	
	public virtual void Start ()
	{
		checkDestination();
        var tile = TileUtil.tileFromPosition(gameObject.transform.position);
        tile.gameObject.AddComponent(typeof(TeleportFactory));
        tile.currentFactory = "TeleportFactory";
        var factory = tile.transform.gameObject.GetComponent(typeof(TeleportFactory)) as TeleportFactory;
        factory.initialize(transform.gameObject);

        tile.gameObject.AddComponent(typeof(LoaderLightingTile));
        mIsAccessibleExit = destination != null && !mDestinationTile.locked;
		
		// The AudioSource is needed by the TeleportTile.
		if (gameObject.GetComponent<AudioSource>() == null)
			gameObject.AddComponent(typeof(AudioSource));
		
		// Polls every half second, starting after 0.1 s, to relight the pad once both tiles are
		// unlocked.
		InvokeRepeating("activateTeleport", 0.1f, 0.5f);
	}
	
	public virtual void activateTeleport ()
	{
		var tile = TileUtil.tileFromPosition(gameObject.transform.position);
		if (destination && !mDestinationTile.locked && !tile.locked)
		{
			mFxObject.SetActive(true);
			changeTeleportTexture(enabledTeleportTexture);
		}
	}
	
	public virtual void Update()
	{
		checkDestination();
	}
	
	public virtual void OnTriggerEnter (Collider other)
	{
		peopleCount++;
		checkDestination();
		
		// peopleCount was just incremented, so this test passes only if it was below zero before;
		// otherwise OnTriggerStay is what starts a teleport.
		if (destination && !mDestinationTile.locked && mIsAccessibleExit && 
			 !destination.GetComponent<TeleportTile>().teleportedSuccess && peopleCount <= 0) 
		{
			mTeleportedSuccess = true;
			mIsAccessibleExit = false;
			StartCoroutine(teleportingCharacter(other.gameObject));
		}
	}
	
	public virtual void OnTriggerStay (Collider other)
	{
		if (destination)
		{
	        // Runs every physics step, keeping the paired pad from sending anything here while
	        // this pad is occupied.
	        destination.GetComponent<TeleportTile>().accessibleExit = false;
			if (!mDestinationTile.locked && mIsAccessibleExit && 
				!destination.GetComponent<TeleportTile>().teleportedSuccess && 
				destination.GetComponent<TeleportTile>().peopleCount <= 0) 
			{
				mTeleportedSuccess = true;
				// Closing the exit stops later OnTriggerStay calls from starting the coroutine
				// again.
				mIsAccessibleExit = false;
				StartCoroutine(teleportingCharacter(other.gameObject));
			}
		}
	}
	
	public virtual void OnTriggerExit (Collider other)
	{
		peopleCount--;
		
		if (destination && mDestinationTile.locked)
			changeDestinationTeleportStateAndTexture(false, disabledTeleportTexture);

        else if(destination && !mDestinationTile.locked)
        {
            Tile tile = TileUtil.tileFromPosition(transform.position);
            mDestinationTile.gameObject.BroadcastMessage("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
            tile.gameObject.BroadcastMessage("deleteObjectLightingTile", SendMessageOptions.DontRequireReceiver);
        }
		
		if (destination)
		{
	        // Reopens the sender's exit and clears its mark, completing the handshake so the
	        // sender can fire again.
	        destination.GetComponent<TeleportTile>().accessibleExit = true;
	        if(destination.GetComponent<TeleportTile>().teleportedSuccess)
	            destination.GetComponent<TeleportTile>().teleportedSuccess = false;
	    }
			
		// Once the pad is empty, the totem lock on its tile is released.
		if (peopleCount <= 0)
			TileUtil.tileFromPosition(transform.position).totemLocked = false;
	}
	
	private IEnumerator teleportingCharacter (GameObject @object)
	{
		audio.PlayOneShot(teleportAudio, 1.0f);
		
		// XXX Instead of being blocked here, it should be blocked in GameManager:
		@object.SendMessage ("allowTeleportation", true, SendMessageOptions.DontRequireReceiver);

        var tileDetecting = (@object.GetComponent(typeof(TileDetecting))as TileDetecting);
            // Read before teleportTo moves the object; an empty string means no event is fired on
            // this pad's tile.
            string runMessage = tileDetecting ? tileDetecting.getRunMessage(): string.Empty;
		
		yield return new WaitForSeconds(0.01f);

        @object.SendMessage("teleportTo", destination, SendMessageOptions.DontRequireReceiver);
        if (runMessage.Length > 0)
        {
            Tile tile = TileUtil.tileFromPosition(transform.position);
            FSMUtil.fireEvent(tile.transform.gameObject, runMessage);
        }
        @object.SendMessage("teleporting", SendMessageOptions.DontRequireReceiver);
        // Sent without DontRequireReceiver, so the destination object needs an OnTeleported
        // receiver, such as this class's.
        destination.gameObject.SendMessage("OnTeleported", @object);
	}

	private void OnTeleported(GameObject @object)
	{
		if (changeDirection)
			@object.transform.forward = transform.parent.forward;
		
		// This is useful for the exit on cliffs.
		if (exitStep && @object.tag == "Player")
		{
			// Example: parent at (4,0,6) with the object facing +Z gives (4,0,8), two units ahead.
			var position = transform.parent.position + 2 * @object.transform.forward;
			var exitTile = TileUtil.tileFromPosition(position);
			if (exitTile != null)
				inputController.ForceWalk(TileUtil.tileFromPosition(transform.position), exitTile);
		}
	}
	
	private void changeDestinationTeleportStateAndTexture (bool state, Texture texture)
	{
		if (state)
			audio.PlayOneShot(teleportRestoreAudio);
		
		if (texture)
		{
			var tt = destination.gameObject.GetComponent(typeof(TeleportTile)) as TeleportTile;
			if (tt)
			{
			    tt.enabled = true;
				tt.mFxObject.SetActive (state);
			}
            destination.gameObject.BroadcastMessage("changeTeleportTexture", texture);
			changeTeleportTexture(texture);
        }
	}
	
	private void checkDestination ()
	{
		if(destination)
			mDestinationTile = TileUtil.tileFromPosition(destination.position);
        	
		//destination is null or locked and there are people in the teleports
		if (!destination || mDestinationTile.locked)
        {
			// With no destination the pad is always dimmed; with a locked one, only while either
			// end has occupants.
			if (peopleCount > 0 || !destination || destination.GetComponent<TeleportTile>().peopleCount > 0)
			{
		        mFxObject.SetActive (false);
				changeTeleportTexture(disabledTeleportTexture);
			}
        }
		
		// A one-way destination never clears these flags in its OnTriggerExit, so this pad clears
		// them itself.
		if (destination && !destination.GetComponent<TeleportTile>().destination)
		{
			if(mTeleportedSuccess)
			{
				mTeleportedSuccess = false;
				mIsAccessibleExit = true;
			}
        }
		
		//the people are not collider with the teleport but its destination is still deactivate
		if(peopleCount <= 0 && destination && destination.GetComponent<TeleportTile>().peopleCount <= 0)
		{
			// Both pads empty: reset the handshake, then activateTeleport decides whether the
			// effect relights.
			mTeleportedSuccess = false;
			mIsAccessibleExit = true;
			changeTeleportTexture(enabledTeleportTexture);
			activateTeleport();
		}
	}
	
	public virtual void changeTeleportTexture (Texture texture)
	{
		// A null texture leaves the material unchanged.
		if (texture)
			renderer.material.mainTexture = texture;
	}

	public virtual bool accessibleExit
	{
		get { return mIsAccessibleExit; }
		set { mIsAccessibleExit = value; }
	}

	public virtual bool teleportedSuccess
	{
		get { return mTeleportedSuccess; }
		set { mTeleportedSuccess = value; }
	}
}
