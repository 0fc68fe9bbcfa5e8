/*
 * Turns the object's particle emitter and renderer off or on together.
 */
using UnityEngine;

[System.Serializable]
public class EffectActions : MonoBehaviour
{
	public virtual void stopAllActions()
	{
		particleEmitter.enabled = false;
		renderer.enabled = false;
	}
	
	public virtual void startAllActions()
	{
		particleEmitter.enabled = true;
		renderer.enabled = true;
	}
}
