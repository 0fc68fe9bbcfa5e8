using System;
using UnityEngine;

/// <summary>
/// A savage's field of view: a trigger volume on a child object that SavagePatrol, SavageCast and
/// SavageSleep switch on and off. A target entering it is reported upwards as OnTargetSpotted,
/// which the savage behaviour that is enabled at the time answers. Colliders on the layers in
/// ignoreCollisions, such as a hidden hero's, pass unseen.
/// </summary>
[Serializable]
public class SavageEyes : MonoBehaviour
{
	public string targetTag;
	public LayerMask ignoreCollisions;

	public SavageEyes()
	{
		targetTag = "Player";
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if ((1 << other.gameObject.layer & ignoreCollisions.value) == 0 && other.gameObject.CompareTag(targetTag))
			gameObject.SendMessageUpwards("OnTargetSpotted", other.gameObject);
	}
}
