/*
 * Base for components needing the sibling PathManager, which Start caches.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(PathManager))]
public class PathProtocol : CommonBehaviour
{
	protected PathManager mPathManager;

	public virtual void Start()
	{
		this.mPathManager = base.GetComponent<PathManager>();
	}
}
