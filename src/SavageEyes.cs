using System;
using UnityEngine;

/// <summary>
/// A savage's field of view: a trigger volume on a child object that SavagePatrol, SavageCast and
/// SavageSleep switch on and off. A target entering it is reported upwards as OnTargetSpotted,
/// which the savage behaviour that is enabled at the time answers.
/// </summary>
[Serializable]
public class SavageEyes : MonoBehaviour
{
	public string targetTag;

	public SavageEyes()
	{
		targetTag = "Player";
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag(targetTag))
			gameObject.SendMessageUpwards("OnTargetSpotted", other.gameObject);
	}
}
