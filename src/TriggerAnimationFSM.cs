/*
 * A state machine for a triggered object. Awake starts it in Default and wires the push, release
 * and magic events. Entering Pushed or MagicUsed plays the "enabled" clip, and returning to
 * Default plays "disabled" backwards from its end. MagicUsed also broadcasts deleteObject to this
 * object and its children.
 */
using UnityEngine;

[System.Serializable]
public class TriggerAnimationFSM : FiniteStateMachine
{
	public TriggerAnimationFSM()
	{
	}

	public virtual void Awake()
	{
		state = "Default";
		addTransition("Default", "OnPush", "Pushed");
		addTransition("Default", "OnMagic", "MagicUsed");
		addTransition("Pushed", "OnMagic", "Stick");
		addTransition("Pushed", "OnRelease", "Default");
	}

	public virtual void onEnterStatePushed()
	{
		playAnimation("enabled");
	}

	public virtual void onEnterStateMagicUsed()
	{
		gameObject.BroadcastMessage("deleteObject");
		playAnimation("enabled");
	}

	public virtual void onEnterStateDefault()
	{
		playAnimation("disabled");
	}

	public virtual void playAnimation(string name)
	{
		if (animation)
		{
			if (name == "disabled")
			{
				// A speed of -1 runs the clip in reverse.
				animation["disabled"].speed = -1;
			}
			animation.Play(name);
			// Backwards play starts from the clip's end.
			if (name == "disabled")
				animation["disabled"].time = animation["disabled"].length;
		}
	}
}
