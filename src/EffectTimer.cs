/*
 * Deactivates its own object a delay after each enable, counting in real or scaled seconds.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EffectTimer : CommonBehaviour
{
	public float delay = 1.0f;
	public bool realtime = true;

	private void OnEnable()
	{
		if (realtime)
			ExecuteDelayedRT(() => gameObject.SetActive (false), delay);
		else
			ExecuteDelayed(() => gameObject.SetActive (false), delay);
	}
}
