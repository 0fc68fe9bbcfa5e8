using System;
using System.Collections;
using UnityEngine;

/**
 * This kind of trap is quite simple:
 *
 *   - While turned on, any object inside the trap will either receive a
 *     message, or get killed. and what happens depends on how its parent
 *     class `BasicTrap` is implemented.
 *
 *   - While turned off, it does nothing.
 *
 * XXX This class shouldn't be used. It should be a subclass of TrapFactory,
 * with a state machine.
 */
[System.Serializable]
public class SimpleTrap : BasicTrap
{
	public GameObject[] objectList;
	/** Turning on, turning off and while on sounds respectively. */
	public AudioClip trapIsOnAudio;
	public AudioClip trapIsOffAudio;
	public AudioClip trapIsWorkAudio;
	public string trapWorkKey = "g_trap_work_elec_";
	private AudioClip mTrapWorkAudio;
	
	/** The name of the game event to fire while the object is near:  */
	public string trapName;
	
	public virtual void Start ()
	{
		// Range(1, 2) with int arguments excludes the upper bound, so the suffix is always 1.
		mTrapWorkAudio = Resources.Load("Core/Sound/"+trapWorkKey+UnityEngine.Random.Range(1, 2)) as AudioClip;

		var tile = TileUtil.tileFromPosition(gameObject.transform.position);
		// Registers a TrapFactory on the tile and names it as the tile's current factory so the
		// tile can rebuild this trap.
		tile.gameObject.AddComponent(typeof(TrapFactory));
		tile.currentFactory = "TrapFactory";
		var factory = tile.transform.gameObject.GetComponent(typeof(TrapFactory)) as TrapFactory;
	    factory.initialize(transform.gameObject);

		tile.gameObject.AddComponent(typeof(LoaderLightingTile));
		// Effects start hidden right away; the second argument skips the delay.
		StartCoroutine(setActiveEffects(false, true)); 
		
		if (gameObject.GetComponent<AudioSource>() == null)
			gameObject.AddComponent(typeof(AudioSource));
	}

	public override void OnTriggerEnter (Collider other)
	{
		base.OnTriggerEnter (other);
		PlayOneShot(trapIsOnAudio);
		PlayOneShot(mTrapWorkAudio);
		fireTrapEvent(other.gameObject, true);
		StartCoroutine(setActiveEffects(true, true));
		// The effects are shut off after 2 s even if the object is still inside.
		CoroutineUtil.runWithDelay(this, 2, "closeEffects");
    }

	public override void OnTriggerExit (Collider other)
	{
		base.OnTriggerExit (other);
		PlayOneShot(trapIsOffAudio);
		fireTrapEvent(other.gameObject, false);
		// Exit hides the effects after a 1.5 s delay, which can overlap the 2 s closeEffects.
		StartCoroutine(setActiveEffects(false, false));
    }
    
	private bool isTrapNameValid ()
	{
		return (trapName != null) && (trapName.Length > 0);
	}
	
	public virtual void OnValidate ()
	{
		// In the editor the component disables itself when no trapName is set.
		enabled = isTrapNameValid();
	}
    
    /* XXX FAKE PROTECTED */
    protected virtual void fireTrapEvent (GameObject other, bool enter)
    {
    	// Event names are trapName followed by "Enter" or "Exit".
    	fireTrapEvent(other, (enter) ? "Enter": "Exit");
    }

    /* XXX FAKE PROTECTED */
    protected virtual void fireTrapEvent (GameObject other, string eventName)
    {
        if (isTrapNameValid())
    		FSMUtil.fireEvent (other, trapName + eventName);
    }

    IEnumerator setActiveEffects (bool isActive, bool isNowChange)
    {
		if (!isNowChange)
			yield return new WaitForSeconds(1.5F);
		
    	foreach (var obj in objectList)
    		obj.SetActive (isActive);
    }

	public virtual void closeEffects ()
	{
        StartCoroutine(setActiveEffects(false, true));
	}
}
