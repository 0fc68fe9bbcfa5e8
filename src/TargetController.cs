/*
 * Shows or hides this object's renderer from a single boolean call.
 */
using System;
using UnityEngine;

[Serializable]
public class TargetController: MonoBehaviour {

    public virtual void isShowTargetPrefab(bool value)
    {
        this.renderer.enabled = value;
    }
	    
}
