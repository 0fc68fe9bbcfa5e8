/*
 * Two-state machine that starts Enabled and switches between Enabled and Disabled on the
 * configurable events, turning the related behaviours on or off as each state is entered.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TriggerFSM : FiniteStateMachine {
    
	public string enableEvent;
	public string disableEvent;
	
	public MonoBehaviour[] relatedBehaviours;
	
    public TriggerFSM() {
		enableEvent = "DoorTriggerEnter";
		disableEvent = "DoorTriggerExit";
	}
    
	// Use this for initialization
	public virtual void Awake () {
        state = "Enabled";
		addTransition ("Enabled", disableEvent, "Disabled");
		addTransition ("Disabled", enableEvent, "Enabled");
	}
	
	void onEnterStateEnabled() {
		SetRelatedEnabled(true);
	}
	
	void onEnterStateDisabled() {
		SetRelatedEnabled(false);
	}
	
	void SetRelatedEnabled(bool enabled) {
		foreach (var mb in relatedBehaviours) {
			// Null or destroyed entries are skipped.
			if (mb) {
				mb.enabled = enabled;
			}
		}
	}
	
}
