/*
 * A trigger that fires only once: the first collider whose tag matches targetTag passes the
 * animator trigger hash, sounds, effects and delay to DelayEvent and reports this checkpoint to
 * GameController.checkpointSet.
 */
using System;
using UnityEngine;

[Serializable]
public class Checkpoint : CommonBehaviour
{
	public Animator animator;
	public string targetTag;
	public float delay;
	public string animationTrigger;
	public AudioClip[] soundPack;
	public GameObject[] effects;
	
	private int animatorTriggerId;
	
	private bool used;

	public Checkpoint()
	{
		targetTag = "Player";
		animationTrigger = "CheckointTrigger";
	}

	public virtual void Awake()
	{
		animatorTriggerId = Animator.StringToHash(animationTrigger);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (used) return;
		if (other.gameObject.CompareTag(targetTag))
		{
			// Set before the calls below, so later overlaps return at the first check.
			used = true;
			DelayEvent(animator, animatorTriggerId, soundPack, effects, delay);
			GameController.checkpointSet(this);
		}
	}
}
