/*
 * Shows or hides the fire effect by toggling this object's renderer.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FireFXController : MonoBehaviour {
    
	public FireFXController() {}
	
	public virtual void isFireEnabled(bool value)
	{
		this.renderer.enabled = value;	
	}

}
