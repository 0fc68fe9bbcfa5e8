using System;
using UnityEngine;
using Boo.Lang.Runtime;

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
