/*
 * Schedules the intro animation and sound, then broadcasts finishIntro through the parent's
 * hierarchy.
 */
using System;
using UnityEngine;

[Serializable]
public class StartIntro : MonoBehaviour {

	public virtual void Start () {
		// The two delays, 0.3 and 2.15 seconds, chain through the method names passed as strings.
		CoroutineUtil.runWithDelay( this, 0.3f, "animationStart" );
	}
	
	public virtual void animationStart()
	{
		this.gameObject.GetComponent<Animator>().SetBool("temp", true);
		
		this.audio.Play();

		CoroutineUtil.runWithDelay( this, 2.15f, "animationFinished" );
	}
	
	public virtual void animationFinished()
	{
		this.gameObject.transform.parent.gameObject.BroadcastMessage("finishIntro", SendMessageOptions.DontRequireReceiver);
	}

}
