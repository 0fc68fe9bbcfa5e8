/*
 * Runs a trap cycle through an animator: charge, action, then repeat. On each cycle it sends
 * messageEvent to the victim's state machine if a victim is still set. Manual traps start a cycle
 * when a player enters, or when the player reports stopping. Auto traps loop forever from a start
 * delay and correct timing drift on each cycle. The action field holds the running coroutine and
 * blocks overlapping manual cycles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class TileTrap : CommonBehaviour {
	public Animator animator;
	public float chargeSeconds = 1;
	public float actionDelay = 0.5f;
	public float repeatDelay = 0.5f;
	public bool auto = false;
	public bool waitVictimStop = false;
	/// <summary>
	/// Used only for auto traps: a negative value means no delay, zero picks a random delay, and a
	/// positive value is used as given.
	/// </summary>
	public float startDelay = -1;
	public string chargeEvent = string.Empty;
	public string messageEvent = "killPlayer";
	public AudioClip chargeAudio;
	public AudioClip actionAudio;
	public AudioClip repeatAudio;
	public AudioClip cancelAudio;
	public string chargeTriggerName = "ChargeTrigger";
	public string cancelTriggerName = "CancelTrigger";
	public string actionTriggerName = "ActionTrigger";

	GameObject victim = null;
	Coroutine action = null;
	WaitForSeconds chargeWait;
	WaitForSeconds actionWait;
	WaitForSeconds repeatWait;
	int chargeTriggerId;
	int cancelTriggerId;
	int actionTriggerId;
	int count = 0;
	float timestamp;

	void OnValidate(){
		if (!animator)
			animator = GetComponent<Animator>();
	}

	void Start ()
	{
		chargeWait = new WaitForSeconds(chargeSeconds);
		actionWait = new WaitForSeconds(actionDelay);
		repeatWait = new WaitForSeconds(repeatDelay);
		chargeTriggerId = Animator.StringToHash(chargeTriggerName);
		cancelTriggerId = Animator.StringToHash(cancelTriggerName);
		actionTriggerId = Animator.StringToHash(actionTriggerName);

		if (auto)
			ExecuteDelayed (() => {
				timestamp = Time.time;
				action = TrapAction();
			}, StartDelay ());
	}

	/// <summary>
	/// Example: with charge 1, action 0.5 and repeat 0.5, a zero startDelay gives a random delay
	/// between 0 and 2 seconds.
	/// </summary>
	float StartDelay() {
		return auto
			? startDelay >= 0 
				? startDelay != 0.0f 
					? startDelay 
					: Random.Range (0.0f, chargeSeconds + actionDelay + repeatDelay) 
				: 0
			: 0;
	}

	void OnTriggerEnter (Collider other) {
		// Only the first player is taken. An auto trap just records the player as victim. A
		// waiting trap asks the player to report back through OnPlayerStop. Otherwise the cycle
		// starts at once.
		if (victim == null && other.gameObject.tag == "Player")
			if (auto)
				victim = other.gameObject;
			else if(waitVictimStop)
				other.SendMessage ("OnTrapEnter", gameObject, SendMessageOptions.DontRequireReceiver);
			else
				StartTrapActionExclusive(other.gameObject);
	}

	void OnPlayerStop(GameObject player) {
		StartTrapActionExclusive (player);
	}

	void StartTrapActionExclusive(GameObject player) {
		//If action is ongoing, then we ignore this message
		if (action == null) {
			victim = player;
			action = TrapAction ();						
		}
	}

	void OnTriggerExit (Collider other) {
		if (waitVictimStop)
			other.SendMessage ("OnTrapExit", SendMessageOptions.DontRequireReceiver);
		// For manual traps the coroutine is stopped; auto traps keep cycling and only lose their
		// victim.
		if (victim == other.gameObject)
			CancelAction (!auto);
	}

	Coroutine TrapAction() {
		float remainder = chargeSeconds + actionDelay + repeatDelay;
		// repeatTime is the lag behind the ideal schedule: elapsed time minus completed cycles.
		// Example: cycle 2 s, count 3, elapsed 6.1 s gives 0.1, so the charge waits 0.9 s.
		var repeatTime = auto ? Time.time - timestamp - count * remainder : 0;
		return StartCoroutine (TrapRoutine(repeatTime));
	}

	IEnumerator TrapRoutine(float repeatTime) {
		animator.SetTrigger(chargeTriggerId);
		PlayOneShot(chargeAudio);
		if (victim && chargeEvent.Length > 0) {
			FSMUtil.fireEvent(victim, chargeEvent);
		}
		yield return auto
			? new WaitForSeconds(chargeSeconds - repeatTime)
			: chargeWait;
		// A manual trap whose victim left during the charge cancels instead of acting.
		if (victim || auto) {
			animator.SetTrigger (actionTriggerId);
			PlayOneShot (actionAudio);
			yield return actionWait;
			if (victim) {
				FSMUtil.fireEvent (victim, messageEvent);
				victim = null;
			}
			yield return repeatWait;
			PlayOneShot(repeatAudio);
			if (auto) {
				++count;
				// Each auto cycle starts the next one and replaces the stored coroutine.
				action = TrapAction();
			} else {
				action = null;
				victim = null;
			}
		} else {
			action = null;
			CancelAction(false);
		}
	}

	void CancelAction(bool stop) {
		if (stop && action != null) {
			StopCoroutine (action);
			action = null;
		}
		PlayOneShot(cancelAudio);
		if (cancelTriggerId != 0) animator.SetTrigger (cancelTriggerId);
		victim = null;
	}

	internal void go() {
		// Restarts cycle timing from now.
		timestamp = Time.time;
		action = TrapAction();
	}
}
