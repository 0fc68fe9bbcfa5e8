/*
 * Drives idle variety through a small state machine. Update adds frame time to two timers and
 * fires "Time" each time the event timer passes ITERATION_TIME, moving DefaultAnimation to
 * SelectRandomAnimation. That state picks and fires an event at once, leading to a random clip, a
 * fun clip or straight back to default. The playAnimation coroutine waits out the clip and fires
 * FinishAnimation to close the loop. mTime, reset by resetTimers, gates the fun clip.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
[RequireComponent(typeof(Animation))]
public class RandomAnimationSwitcher : FiniteStateMachine
{
	public int initialRandomSeed;

	private float mTime;
	private float mTimeToNextEvent;
	private readonly float ITERATION_TIME;
	private readonly float FUN_ANIMATION_TIME;
	private readonly float FUN_ANIMATION_CHANCE;
	private readonly float RANDOM_ANIMATION_CHANCE;
	private readonly float RESET_TIMER_CHANCE;

	private bool mIsRestartRun;

	public RandomAnimationSwitcher()
	{
		ITERATION_TIME = 2f;
		FUN_ANIMATION_TIME = 12f;
		FUN_ANIMATION_CHANCE = 0.5f;
		RANDOM_ANIMATION_CHANCE = 0.5f;
		RESET_TIMER_CHANCE = 0.8f;
	}

	public virtual void Awake()
	{
		state = "DefaultAnimation";

		addTransition("DefaultAnimation", "Time", "SelectRandomAnimation");
		addTransition("SelectRandomAnimation", "PlayRandomAnimation", "RandomAnimation");
		addTransition("SelectRandomAnimation", "SkipRandomAnimation", "DefaultAnimation");
		addTransition("SelectRandomAnimation", "PlayFunAnimation", "FunAnimation");
		addTransition("RandomAnimation", "FinishAnimation", "DefaultAnimation");
		addTransition("FunAnimation", "FinishAnimation", "DefaultAnimation");
	}

	public virtual void Start()
	{
		// Truncated to int, for example a seed of 5 at Time.time 3.7 gives 8.
		Random.seed = (int)(initialRandomSeed + Time.time);

		resetTimers();
	}

	public virtual void Update()
	{
		mTimeToNextEvent += Time.deltaTime;
		mTime += Time.deltaTime;

		// resetTimers starts this timer in the range 0 to 2, so the first "Time" comes within two
		// seconds.
		if (mTimeToNextEvent > ITERATION_TIME)
		{
			mTimeToNextEvent = 0;
			fireEvent("Time");
		}
	}

	public virtual void onEnterStateIdle()
	{
		// Setting restartMoving to true skips exactly one crossfade, because the flag is cleared
		// right after.
		if (!mIsRestartRun)
		{
			animation.CrossFade("idle2", PlayerAnimationController.ANIMATION_FADE_TIME);
		}

		mIsRestartRun = false;
	}

	public virtual void onEnterStateSearchPath()
	{
		if (!mIsRestartRun)
    {
			animation.CrossFade("idle2", PlayerAnimationController.ANIMATION_FADE_TIME);
    }

		mIsRestartRun = false;
	}

	public virtual void onLeaveStateIdle()
	{
		// Disables itself and sets the state directly, without firing an event.
		enabled = false;
		state = "DefaultAnimation";
	}

	public virtual void onEnterStateDefaultAnimation()
	{
		if (enabled)
		{
			animation.CrossFade("idle2", PlayerAnimationController.ANIMATION_FADE_TIME);
		}
	}

	public virtual void onEnterStateSelectRandomAnimation()
	{
		string evt = null;

		// Example: with mTime at 12.5 and Random.value at 0.7, the fun clip plays; at 0.3 the clip
		// is skipped and the timers restart.
		if (mTime >= FUN_ANIMATION_TIME)
		{
			if (Random.value >= FUN_ANIMATION_CHANCE)
			{
				evt = "PlayFunAnimation";
			}
			else
			{
				evt = "SkipRandomAnimation";
				resetTimers();
			}
		}
		else
		{
			evt = Random.value < RANDOM_ANIMATION_CHANCE ? "SkipRandomAnimation" : "PlayRandomAnimation";
		}

		fireEvent(evt);
	}

	public virtual void onEnterStateRandomAnimation()
	{
		StartCoroutine(playAnimation("random"));

		// Roughly one random clip in five also restarts the fun countdown.
		if (Random.value >= RESET_TIMER_CHANCE)
		{
			resetTimers();
		}
	}

	public virtual void onEnterStateFunAnimation()
	{
		StartCoroutine(playAnimation("fun"));

		resetTimers();
	}

	private IEnumerator playAnimation(string name)
	{
		// When disabled, no clip plays and there is no wait, but FinishAnimation still fires, so
		// the machine returns to DefaultAnimation.
		if (enabled)
		{
			animation.CrossFade(name, PlayerAnimationController.ANIMATION_FADE_TIME);
			yield return new WaitForSeconds(animation[name].length);
		}

		fireEvent("FinishAnimation");
	}

	private void resetTimers()
	{
		// Both timers share one random offset. For example, with a value of 0.25 both become 0.5,
		// so the next "Time" comes 1.5 s later and the fun clip becomes possible 11.5 s later.
		mTime = mTimeToNextEvent = ITERATION_TIME * Random.value;
	}

	public virtual bool restartMoving
	{
		set { mIsRestartRun = value; }
	}
}
