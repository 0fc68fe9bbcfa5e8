/*
 * Runs a timed waiting state. On start it stores the Action argument, fires the wait trigger,
 * loops an optional sound and plays effects. Update then invokes that Action once per
 * updateInterval until the state stops.
 */
using System;
using UnityEngine;

[Serializable]
public class SavageWait : CommonBehaviour {

	public Animator animator;
	public string triggerName;
	public float updateInterval;
	public AudioClip sound;
	public GameObject[] effects;

    public CommonBehaviour targetSpottedBehaviour;

	private int triggerId;
	private Action waitUpdate;
	private float timestamp;

	public SavageWait() {
		triggerName = "WaitTrigger";
		updateInterval = 1;
	}

	public virtual void Awake() { triggerId = Animator.StringToHash(triggerName); }

	public override void OnBehaviourStart(object arg0) {
		timestamp = Time.time;
        waitUpdate = arg0 as Action;
        animator.SetTrigger(triggerId);
		if(sound != null) {
			audio.loop = true;
			audio.clip = sound;
			audio.Play();
		}
		PlayEffects(effects);
	}

	public virtual void Update() {
		// An interval below 0.1 skips throttling, so the callback runs every frame.
		if(0.1f <= updateInterval && Time.time - timestamp < updateInterval) return;
		timestamp = Time.time;
		waitUpdate();
	}

	public override void OnBehaviourStop() {
		animator.ResetTrigger(triggerId);
		audio.Stop();
		StopEffects(effects);
	}

    public virtual void OnTargetSpotted(GameObject target) {
        if (enabled) ChangeBehaviour(targetSpottedBehaviour, target);
    }

}
