/*
 * Plays the player's animation clip for each state-machine state it is told about, cross-fading
 * over 0.2 seconds. The hit and fright states schedule follow-up calls after their clip length,
 * and the bridge trap hands its fall to a delayed call.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Animation))]
public class PlayerAnimationController : MonoBehaviour
{
	[NonSerialized]
	public const float ANIMATION_FADE_TIME = 0.2f;

	public virtual void onEnterStateRun()
	{
		base.animation.CrossFade("run", PlayerAnimationController.ANIMATION_FADE_TIME);
	}

	public virtual void onEnterStateExit()
	{
		base.animation.CrossFade("run", PlayerAnimationController.ANIMATION_FADE_TIME);
	}

	public virtual void onEnterStateDeathFromFire()
	{
		base.animation.CrossFade("fire_death", PlayerAnimationController.ANIMATION_FADE_TIME);
	}

	public virtual void onEnterStatePitTrap()
	{
		base.animation.CrossFade("fall", PlayerAnimationController.ANIMATION_FADE_TIME);
	}

	public virtual void onEnterStateIdleFreeze()
	{
		base.animation.CrossFade("idle", PlayerAnimationController.ANIMATION_FADE_TIME);
	}

	public virtual void onEnterStateDeathFromElectric()
	{
		base.animation.CrossFade("electro_death", PlayerAnimationController.ANIMATION_FADE_TIME);
	}

	public virtual void onEnterStateDeathFromMonster()
	{
		base.animation.CrossFade("hit_death", PlayerAnimationController.ANIMATION_FADE_TIME);
	}

	public virtual void onEnterStateHitMonster()
	{
		base.animation.CrossFade("shoot", PlayerAnimationController.ANIMATION_FADE_TIME);
		// Waits for the shoot clip's length before restoring the previous state.
		CoroutineUtil.runWithDelay(this, base.animation["shoot"].length, "restorePreviousState");
	}

	public virtual void onEnterStateBridgeTrap()
	{
		// The fall runs through the delayed-call helper with zero delay instead of being called
		// directly.
		CoroutineUtil.runWithDelay(this, 0f, "fallPlayerOnTheBridge");
	}

	public virtual void onEnterStateFright()
	{
		base.animation.CrossFade("fright", PlayerAnimationController.ANIMATION_FADE_TIME);
		// onFrightFinished runs once the fright clip has had time to play.
		CoroutineUtil.runWithDelay(this, base.animation["fright"].length, this.onFrightFinished);
	}

	public virtual void onEnterStateFallingOnTheBridge()
	{
		base.animation.CrossFade("fall", PlayerAnimationController.ANIMATION_FADE_TIME);
	}

	public virtual void onEnterStateHidden()
	{
		base.animation.CrossFade("hide", PlayerAnimationController.ANIMATION_FADE_TIME);
	}

	internal void onFrightFinished()
	{
		MainPlayerFSM playerFSM = base.GetComponent<MainPlayerFSM>();
		// If the state moved on during the clip, nothing is fired, so a later state is not
		// replaced by Idle.
		if (playerFSM && playerFSM.state == "Fright")
		{
			playerFSM.fireEvent("Idle");
		}
	}
}
