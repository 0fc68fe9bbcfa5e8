/*
 * Hides an object carrying targetTag (Player by default) when it enters: fires its Hide event,
 * plays a random hide sound and the hide effects.
 */
using UnityEngine;
using System;

[System.Serializable]
public class HideArea : CommonBehaviour {
    
	public string targetTag;
	public AudioClip[] hideAudio;
	public GameObject[] hideEffects;
	
    public HideArea() {
		targetTag = "Player";
	}
	
	public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == targetTag) {
			ExecuteDelayed(() => {
				FSMUtil.fireEvent (other.gameObject, "Hide");
				PlayRandomSound(hideAudio);
				PlayEffects(hideEffects);
			}, 0f);
			}
	}
}
